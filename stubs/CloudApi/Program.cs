// Stands in for the cloud API (CloudApiData.ROTA_FORCA_VENDA) and the licence service
// (CloudApiData.AMBIENTE_SERVICO). It answers only the routes the app calls. Records are JSON files
// under PDV_CLOUD_DIR: grupos.json, solnonexValidador.json and messaging.json are shared (their
// callers send no group token); every other collection is <dir>/<token>/<collection>.json.
// Errors go back as plain text with a 4xx status. Every licence route refuses.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

string Env(string k, string d) { var v = Environment.GetEnvironmentVariable(k); return string.IsNullOrWhiteSpace(v) ? d : v; }
var cloudUrl = Env("PDV_CLOUD_URL", "http://127.0.0.1:5080/");
var dir = Env("PDV_CLOUD_DIR", "/tmp/pdvmobile/cloud");
var urls = new[] { cloudUrl, Env("PDV_LICENCA_URL", cloudUrl) }.Select(u => new Uri(u))
    .Select(u => u.Host == "127.0.0.1" ? $"http://127.0.0.1:{u.Port}" : throw new ArgumentException($"{u} must be on 127.0.0.1"))
    .Distinct().ToArray();

var builder = WebApplication.CreateSlimBuilder(args);
builder.WebHost.UseUrls(urls);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
var gate = new object();
const string Shared = null;
var jsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };

// ---- store and JSON helpers ----
string FileOf(string token, string col) => token == null ? Path.Combine(dir, col + ".json") : Path.Combine(dir, token, col + ".json");
JsonNode Load(string token, string col) { var f = FileOf(token, col); return File.Exists(f) ? JsonNode.Parse(File.ReadAllText(f)) : null; }
JsonArray List(string token, string col) => Load(token, col) as JsonArray ?? new JsonArray();
void Save(string token, string col, JsonNode n) { var f = FileOf(token, col); Directory.CreateDirectory(Path.GetDirectoryName(f)); File.WriteAllText(f, n.ToJsonString(jsonOut)); }
string Str(JsonNode n) => n is JsonValue v && v.TryGetValue<string>(out var s) ? s : n?.ToJsonString();
int Int(JsonNode n) => n is JsonValue v && (v.TryGetValue<int>(out var i) || (v.TryGetValue<string>(out var s) && int.TryParse(s, out i))) ? i : 0;
string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());
DateTime? Date(JsonNode n)
{   // Offsets and 'Z' are brought to local time; a date without one is taken as local, as the app writes it.
    var s = Str(n);
    if (string.IsNullOrEmpty(s) || !DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d)) return null;
    return d.Kind == DateTimeKind.Unspecified ? d : d.ToLocalTime();
}
string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
int Next(JsonArray l, string field) => l.Select(r => Int(r?[field])).DefaultIfEmpty(0).Max() + 1;
JsonNode GrupoDoToken(string t) => List(Shared, "grupos").FirstOrDefault(g => Str(g?["token"]) == t);
IResult Ok(JsonNode n) => Results.Text(n?.ToJsonString(jsonOut) ?? "null", "application/json; charset=utf-8");
IResult Fail(int status, string msg) => Results.Text(msg, "text/plain; charset=utf-8", Encoding.UTF8, status);
string TokenErro(string t)
{
    if (string.IsNullOrEmpty(t)) return "Token do grupo não informado.";
    bool valido = t.All(c => char.IsLetterOrDigit(c) || c == '-' || c == '_') && (Directory.Exists(Path.Combine(dir, t)) || GrupoDoToken(t) != null);
    return valido ? null : $"Token do grupo inválido: {t}";
}

// grupo: the route needs a known tokenGrupo header; its records live in the token's folder.
void Map(string verb, string route, bool grupo, Func<string, JsonNode, HttpContext, IResult> f) =>
    app.MapMethods(route, new[] { verb }, async (HttpContext ctx) =>
    {
        string token = null, text;
        using (var r = new StreamReader(ctx.Request.Body)) text = await r.ReadToEndAsync();
        lock (gate)
        {
            if (grupo) { token = ctx.Request.Headers["tokenGrupo"].ToString().Trim(); var erro = TokenErro(token); if (erro != null) return Fail(401, erro); }
            JsonNode body;
            try { body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text); }
            catch (JsonException e) { return Fail(400, "JSON inválido: " + e.Message); }
            return f(token, body, ctx);
        }
    });

// ---- group lookups (called before a token is known) ----
Map("POST", "api/grupo", false, (_, b, _) =>
{
    var g = List(Shared, "grupos").FirstOrDefault(r => Digits(Str(r?["cnpjCpf"])) == Digits(Str(b?["cnpjCpf"])));
    return g != null ? Ok(g) : Fail(404, $"Grupo não encontrado para o CNPJ/CPF {Str(b?["cnpjCpf"])}.");
});
Map("POST", "api/grupo/cnpjCpf", false, (_, b, _) =>
    Ok(new JsonArray(List(Shared, "grupos").Where(r => Digits(Str(r?["cnpjCpf"])) == Digits(Str(b))).Select(r => r.DeepClone()).ToArray())));
Map("POST", "api/grupo/cnpjCpfAndDatabaseName", false, (_, b, _) =>
{
    string doc = Str(b?["cnpjCpf"]), banco = Str(b?["catalog"]);
    var g = List(Shared, "grupos").FirstOrDefault(r => Digits(Str(r?["cnpjCpf"])) == Digits(doc)
        && string.Equals(Str(r?["catalog"]), banco, StringComparison.OrdinalIgnoreCase));
    return g != null ? Ok(g) : Fail(404, $"Grupo não encontrado para o CNPJ/CPF {doc} e o banco {banco}.");
});
Map("GET", "api/configuracaoErp/dataAtual", false, (_, _, _) => Ok(JsonValue.Create(Now())));
Map("GET", "api/solnonexValidador", false, (_, _, _) =>
    Load(Shared, "solnonexValidador") is JsonNode v ? Ok(v) : Fail(404, "Validador não cadastrado."));

// ---- the group's lists and deltas ----
foreach (var col in new[] { "empresa", "usuarioErp", "funcionario", "parametro", "configuracaoErp", "formaPagamento",
    "planoPagamento", "prazosItem", "titulo", "produtoPromocao", "produtoPromocaoItem", "prospectEstagio", "mobileDispositivo" })
    Map("GET", "api/" + col, true, (t, _, _) => Ok(List(t, col)));
Map("GET", "api/informacaoSinc", true, (t, _, _) =>
    Load(t, "informacaoSinc") is JsonNode v ? Ok(v) : Fail(404, "Sincronização do grupo ainda não realizada."));
foreach (var col in new[] { "produto", "precoProduto", "cliente", "cidade", "prospect", "funcionarioChat" })
    Map("POST", $"api/{col}/dateMaiorQue", true, (t, b, _) =>
    {
        var desde = Date(b);
        if (desde == null) return Fail(400, "Data inicial não informada.");
        return Ok(new JsonArray(List(t, col).Where(r => (Date(r?["dataAlteracao"]) ?? Date(r?["dataCadastro"])) > desde)
            .Select(r => r.DeepClone()).ToArray()));
    });

// ---- what the phone posts ----
// Appends each posted record with the next id and the time it was stored; answers them as stored.
foreach (var col in new[] { "cliente", "funcionarioChat" })
    Map("POST", "api/" + col, true, (t, b, _) =>
    {
        if (b is not JsonArray novos) return Fail(400, "Lista não informada.");
        var l = List(t, col);
        var gravados = novos.Select(n => n.DeepClone()).ToArray();
        foreach (var r in gravados.OfType<JsonObject>()) { r["id"] = Next(l, "id"); r["dataAlteracao"] = Now(); l.Add(r); }
        Save(t, col, l);
        return Ok(new JsonArray(gravados.Select(r => r.DeepClone()).ToArray()));
    });
// Pedido.codigoPedidoApi travels as "id". A new order gets the next id and codigoPedidoErp; one with an id
// replaces the stored copy and keeps its numbers.
Map("POST", "api/pedido", true, (t, b, _) =>
{
    if (b is not JsonObject p) return Fail(400, "Pedido não informado.");
    var l = List(t, "pedido");
    int api = Int(p["id"]);
    var antigo = api > 0 ? l.FirstOrDefault(r => Int(r?["id"]) == api) : null;
    if (api > 0 && antigo == null) return Fail(404, $"Pedido {api} não encontrado.");
    if (api <= 0) p["id"] = Next(l, "id");
    if (Int(p["codigoPedidoErp"]) <= 0) p["codigoPedidoErp"] = Int(antigo?["codigoPedidoErp"]) > 0 ? Int(antigo["codigoPedidoErp"]) : Next(l, "codigoPedidoErp");
    if (GrupoDoToken(t) is JsonNode g) p["grupoEmpresaId"] = Int(g["id"]);
    p["dataAlteracao"] = Now();
    if (antigo != null) l.Remove(antigo);
    l.Add(p);
    Save(t, "pedido", l);
    return Ok(p);
});
Map("GET", "api/pedido/{id:int}", true, (t, _, ctx) =>
{
    int id = int.Parse((string)ctx.Request.RouteValues["id"]);
    return List(t, "pedido").FirstOrDefault(r => Int(r?["id"]) == id) is JsonNode p ? Ok(p) : Fail(404, $"Pedido {id} não encontrado.");
});
Map("POST", "api/deviceMobileAllApp", true, (t, b, _) =>
{
    if (b is not JsonObject d) return Fail(400, "Dispositivo não informado.");
    var l = List(t, "deviceMobileAllApp");
    var antigo = l.FirstOrDefault(r => Str(r?["idDevice"]) == Str(d["idDevice"]));
    d["id"] = antigo != null ? Int(antigo["id"]) : Next(l, "id");
    d["dataAlteracao"] = Now();
    if (antigo != null) l.Remove(antigo);
    l.Add(d);
    Save(t, "deviceMobileAllApp", l);
    return Ok(d);
});
// Release requests: a post without id opens one; with id it replaces it (e.g. resposta 3 = cancelled).
// The supervisor answers by editing messaging.json (respondido, resposta, gravouDevice, mensagemResposta).
Map("POST", "api/messaging", false, (_, b, _) =>
{
    if (b is not JsonObject m) return Fail(400, "Mensagem não informada.");
    var l = List(Shared, "messaging");
    int id = Int(m["id"]);
    var antigo = id > 0 ? l.FirstOrDefault(r => Int(r?["id"]) == id) : null;
    if (id > 0 && antigo == null) return Fail(404, $"Mensagem {id} não encontrada.");
    if (antigo == null) { m["id"] = Next(l, "id"); m["dataCadastro"] = Now(); } else l.Remove(antigo);
    l.Add(m);
    Save(Shared, "messaging", l);
    return Ok(m);
});
Map("GET", "api/messaging/{id:int}", false, (_, _, ctx) =>
{
    int id = int.Parse((string)ctx.Request.RouteValues["id"]);
    return List(Shared, "messaging").FirstOrDefault(r => Int(r?["id"]) == id) is JsonNode m ? Ok(m) : Fail(404, $"Mensagem {id} não encontrada.");
});

// ---- licence service: always refuses ----
string Recusa(JsonNode l) => $"Dispositivo {Str(l?["idDispositivo"])} do CNPJ/CPF {Str(l?["cnpjCpfCliente"])} não licenciado: o serviço de licenciamento não concede licenças neste ambiente.";
Map("POST", "api/v2/dispositivoLicenciadoPortal", false, (_, b, _) => Ok(new JsonObject { ["status"] = false, ["message"] = Recusa(b), ["data"] = null }));
foreach (var rota in new[] { "gravaDispositivo", "getLicenca" })
    Map("POST", "licenciamentoSoftware/" + rota, false, (_, b, _) => Ok(new JsonObject { ["status"] = false, ["msg"] = Recusa(b), ["data"] = null }));
Map("POST", "licenciamentoSoftware/getInforCliente", false, (_, b, _) => Fail(403, Recusa(b)));

app.Run();
