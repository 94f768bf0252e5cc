/*
 * Fields found in OnCreate are read only when Save is tapped. Salva runs its checks in order: the
 * CPF/CNPJ digits, then the required fields, stopping at the first failure with a warning. Only
 * after all checks pass does it build the Cliente, register the CLIENTE_ADD receiver and start
 * SincClienteTask.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.HelpersValidacao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// A new client: refuses an invalid CPF/CNPJ and, where the CAMPOCLIENTE parameter asks for
    /// them, empty fields; sends a valid one (SincClienteTask, which stores it on the phone too) and
    /// closes when "CLIENTE_ADD" reports it sent.
    /// </summary>
    [Activity(Label = "Novo cliente", Icon = "@drawable/Icon")]
    public class CadastroClienteActivity : AppCompatActivity
    {
        EditText txtNome, txtEndereco, txtBairro, txtCidade, txtEstado, txtCnpjCpf, txtInscricaoRg, txtFone, txtCep, txtEmail;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cadastro_cliente);
            txtNome = FindViewById<EditText>(Resource.Id.txtNome);
            txtEndereco = FindViewById<EditText>(Resource.Id.txtEndereco);
            txtBairro = FindViewById<EditText>(Resource.Id.txtBairro);
            txtCidade = FindViewById<EditText>(Resource.Id.txtCidade);
            txtEstado = FindViewById<EditText>(Resource.Id.txtEstado);
            txtCnpjCpf = FindViewById<EditText>(Resource.Id.txtCnpjCpf);
            txtInscricaoRg = FindViewById<EditText>(Resource.Id.txtInscricaoRg);
            txtFone = FindViewById<EditText>(Resource.Id.txtFone);
            txtCep = FindViewById<EditText>(Resource.Id.txtCep);
            txtEmail = FindViewById<EditText>(Resource.Id.txtEmail);
            FindViewById<Button>(Resource.Id.btnSalvar).Click += (s, e) => Salva();
        }

        void Salva()
        {
            // Only digits are kept, so "123.456.789-01" and "12345678901" give the same value; its
            // length later picks both the mask and the person type.
            var cnpjCpf = new string((txtCnpjCpf.Text ?? "").Where(char.IsDigit).ToArray());
            if (!CpfCnpjUtils.IsValid(cnpjCpf))
            {
                ToastAlert.warning(this, "CPF/CNPJ inválido.");
                return;
            }
            // Each entry pairs a position known to ValidaCampoCadCliente with the field and the
            // name shown in the warning; email has no entry, so it is never required.
            var obrigatorios = new (int posicao, EditText campo, string nome)[]
            {
                (ValidaCampoCadCliente.Nome, txtNome, "nome"), (ValidaCampoCadCliente.Endereco, txtEndereco, "endereço"),
                (ValidaCampoCadCliente.Bairro, txtBairro, "bairro"), (ValidaCampoCadCliente.Cidade, txtCidade, "cidade"),
                (ValidaCampoCadCliente.Estado_UF, txtEstado, "UF"), (ValidaCampoCadCliente.Incricao_RG, txtInscricaoRg, "inscrição/RG"),
                (ValidaCampoCadCliente.Telefone1, txtFone, "telefone"), (ValidaCampoCadCliente.CEP, txtCep, "CEP")
            };
            var parametros = Configuracoes.listParametro ?? new List<Parametro>();
            // Without a CAMPOCLIENTE row in the basic table only the name is required; with one,
            // ValidaCampoCadCliente.Valida decides each position, and the loop stops at the first
            // empty required field in list order.
            bool temParametro = parametros.Any(r => r.flags == "CAMPOCLIENTE" && r.tipoTabela == ForcaDeVendas.Dominio.HelpersValidacao.Enum.TipoTabela.BAS);
            foreach (var o in obrigatorios)
                if ((temParametro ? ValidaCampoCadCliente.Valida(parametros, o.posicao) : o.posicao == ValidaCampoCadCliente.Nome) && string.IsNullOrWhiteSpace(o.campo.Text))
                {
                    ToastAlert.warning(this, $"Informe o campo {o.nome}.");
                    return;
                }

            // For example, 11 digits 12345678901 give cnpjCpf "123.456.789-01" and pessoa_fj "F",
            // while 14 digits give the CNPJ mask and "J"; the trimmed, uppercased name fills both
            // nome and razao, and codigoVendedor is 0 with no logged user.
            var cliente = new Cliente
            {
                codigoloja = Configuracoes.empresa.codigo,
                nome = txtNome.Text.Trim().ToUpper(), razao = txtNome.Text.Trim().ToUpper(),
                endereco = txtEndereco.Text, bairro = txtBairro.Text, cidade = txtCidade.Text, estado = txtEstado.Text,
                cnpjCpf = FormataString.formataCnpjCpf(cnpjCpf), inscricaoRg = txtInscricaoRg.Text, fone = txtFone.Text, cep = txtCep.Text, email = txtEmail.Text,
                pessoa_fj = cnpjCpf.Length == 14 ? "J" : "F", ativo = 0, observacao = string.Empty, sexo = string.Empty,
                codigoVendedor = Configuracoes.usuario?.codigoFuncionario ?? 0
            };
            // Registered before the task starts; the screen closes only when the report carries
            // CLIENTE_SINC true, otherwise the form stays open with what was typed.
            TarefaReceiver.Registra(this, true, intent => { if (intent.GetBooleanExtra("CLIENTE_SINC", false)) Finish(); }, "CLIENTE_ADD");
            new SincClienteTask(this, cliente).Execute();
        }
    }
}
