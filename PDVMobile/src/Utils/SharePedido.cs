/*
 * Shares an order with other apps through an ACTION_SEND intent. Each share method first reloads
 * the order's related data with getItens, then asks a document creator for a file (PNG, PDF or
 * spreadsheet). It turns the file's path into a URI, through FileProvider on API 24 and above or a
 * plain file URI below that, attaches the file and the order's e-mail addresses, and starts the
 * activity. The e-mail-typed variants also add a body text taken from configuration and a subject
 * with the order number. Failures inside these methods end in an error toast instead of reaching
 * the caller. gerarHtml builds an HTML summary of the same reloaded order synchronously.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Graphics;
using Android.Content;
using Android.Widget;
using Android.Graphics.Pdf;

using Android.Support.V4.Content;

using Java.IO;


using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.PDVMobile.Dao;

using AndroidApp = Android.App.Application;
using File = Java.IO.File;
using Path = System.IO.Path;

namespace PDVMobile.Utils
{
    public class SharePedido
    {
        /// <summary>
        /// Captures the WebView as a PNG through CreateBitmapImage and offers it as an image.
        /// </summary>
        public static async Task ShareImageAsync(Context context, WebView webView, Pedido pedido)
        {
            try
            {
                // Reloading first means the file and the recipients reflect what is stored for
                // pedido.codigo, not whatever the caller's instance held.
                pedido = await getItens(pedido);

                Intent intent = new Intent(Intent.ActionSend);
                intent.SetType("image/*");

                File file = new File(CreateBitmapImage(context, webView, pedido));

                Android.Net.Uri uri = null;
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                    uri = FileProvider.GetUriForFile(context, "com.sellevo.pdverpmobile.provider", file);
                }
                else
                {
                    uri = Android.Net.Uri.FromFile(file);
                }

                intent.PutExtra(Intent.ExtraStream, uri);
                if(pedido.pedidoEndereco != null && !String.IsNullOrEmpty(pedido.pedidoEndereco.email))
                {
                    intent.PutExtra(Intent.ExtraEmail, pedido.pedidoEndereco.email.ToLower().Split(";", StringSplitOptions.None));
                }
                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                // Any failure, including the old-version exception from CreatPdf, is reduced to
                // this toast, and the returned task still completes normally.
                ToastAlert.error(context, ex.Message);
            }
        }

        /// <summary>
        /// Renders the given view into a single-page PDF and shares it as application/pdf, with no
        /// body or subject.
        /// </summary>
        public static async Task SharePdfAsync(Context context, View view, Pedido pedido)
        {
            try
            {
                pedido = await getItens(pedido);

                Intent intent = new Intent(Intent.ActionSend);
                intent.SetType("application/pdf");

                File file = new File(CreateDocumentPdf.CreatPdf(context, view, pedido));

                Android.Net.Uri uri = null;
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                    uri = FileProvider.GetUriForFile(context, "com.sellevo.pdverpmobile.provider", file);
                }
                else
                {
                    uri = Android.Net.Uri.FromFile(file);
                }

                intent.PutExtra(Intent.ExtraStream, uri);
                if (pedido.pedidoEndereco != null && !String.IsNullOrEmpty(pedido.pedidoEndereco.email))
                {
                    intent.PutExtra(Intent.ExtraEmail, pedido.pedidoEndereco.email.ToLower().Split(";", StringSplitOptions.None));
                }
                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                ToastAlert.error(context, ex.Message);
            }
        }

        /// <summary>
        /// Builds the PDF from the bitmaps. The message/rfc822 type marks the intent as an e-mail
        /// message, which is why a body and a subject are added.
        /// </summary>
        public static async Task SharePdfAsync(Context context, List<Bitmap> bitmaps, Pedido pedido)
        {
            try
            {
                pedido = await getItens(pedido);

                Intent intent = new Intent(Intent.ActionSend);
                intent.SetType("message/rfc822");

                File file = new File(CreateDocumentPdf.CreatPdf(context, bitmaps, pedido));

                Android.Net.Uri uri = null;
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                    uri = FileProvider.GetUriForFile(context, "com.sellevo.pdverpmobile.provider", file);
                }
                else
                {
                    uri = Android.Net.Uri.FromFile(file);
                }

                // The body is the configured message whose store token matches the current company
                // and whose flag is CONFIG_MENSAGEM_EMAIL. Without one, it is a default text with
                // the company name and the sale total at two decimals.
                var conexaoErp = Configuracoes.listConfiguracoes.FirstOrDefault(r => r.tokenLoja == Configuracoes.empresa.token && r.flags == "CONFIG_MENSAGEM_EMAIL");
                if (conexaoErp != null)
                {
                    intent.PutExtra(Intent.ExtraText, conexaoErp.valor);
                }
                else
                {
                    intent.PutExtra(Intent.ExtraText, $"Orçamento enviado pela empresa {Configuracoes.empresa.nome}, no valor de R$ {FormataString.CasasDecimais(pedido.valorTotalVenda.ToString(), 2)}.");
                }
                // The subject follows the same code rule as the file name: the ERP code when it is
                // positive, else the local code.
                intent.PutExtra(Intent.ExtraSubject, $"Pedido Nº: {(pedido.codigoPedidoErp > 0 ? pedido.codigoPedidoErp : pedido.codigo)}");
                intent.PutExtra(Intent.ExtraStream, uri);
                if (pedido.pedidoEndereco != null && !String.IsNullOrEmpty(pedido.pedidoEndereco.email))
                {
                    var emails = pedido.pedidoEndereco.email.ToLower().Split(";", StringSplitOptions.None);
                    intent.PutExtra(Intent.ExtraEmail, emails);
                }
                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                ToastAlert.error(context, ex.Message);
            }
        }

        /// <summary>
        /// The PDF path comes from CreateDocumentPdfV2.CreatPdf, which receives only the order. The
        /// intent is built the same way as in the bitmap overload.
        /// </summary>
        public static async Task SharePdfAsync(Context context, Pedido pedido)
        {
            try
            {
                pedido = await getItens(pedido);

                Intent intent = new Intent(Intent.ActionSend);
                intent.SetType("message/rfc822");

                File file = new File(CreateDocumentPdfV2.CreatPdf(context, pedido));

                Android.Net.Uri uri = null;
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                    uri = FileProvider.GetUriForFile(context, "com.sellevo.pdverpmobile.provider", file);
                }
                else
                {
                    uri = Android.Net.Uri.FromFile(file);
                }

                var conexaoErp = Configuracoes.listConfiguracoes.FirstOrDefault(r => r.tokenLoja == Configuracoes.empresa.token && r.flags == "CONFIG_MENSAGEM_EMAIL");
                if (conexaoErp != null)
                {
                    intent.PutExtra(Intent.ExtraText, conexaoErp.valor);
                }
                else
                {
                    intent.PutExtra(Intent.ExtraText, $"Orçamento enviado pela empresa {Configuracoes.empresa.nome}, no valor de R$ {FormataString.CasasDecimais(pedido.valorTotalVenda.ToString(), 2)}.");
                }
                intent.PutExtra(Intent.ExtraSubject, $"Pedido Nº: {(pedido.codigoPedidoErp > 0 ? pedido.codigoPedidoErp : pedido.codigo)}");
                intent.PutExtra(Intent.ExtraStream, uri);
                if (pedido.pedidoEndereco != null && !String.IsNullOrEmpty(pedido.pedidoEndereco.email))
                {
                    var emails = pedido.pedidoEndereco.email.ToLower().Split(";", StringSplitOptions.None);
                    intent.PutExtra(Intent.ExtraEmail, emails);
                }
                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                ToastAlert.error(context, ex.Message);
            }
        }

        /// <summary>
        /// Same e-mail intent as the PDF variants, but it attaches the file path returned by
        /// CreateDocumentExcel.CreatFile.
        /// </summary>
        public static async Task ShareExcelAsync(Context context, Pedido pedido)
        {
            try
            {
                pedido = await getItens(pedido);

                Intent intent = new Intent(Intent.ActionSend);
                intent.SetType("message/rfc822");

                File file = new File(CreateDocumentExcel.CreatFile(context, pedido));

                Android.Net.Uri uri = null;
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                    uri = FileProvider.GetUriForFile(context, "com.sellevo.pdverpmobile.provider", file);
                }
                else
                {
                    uri = Android.Net.Uri.FromFile(file);
                }

                var conexaoErp = Configuracoes.listConfiguracoes.FirstOrDefault(r => r.tokenLoja == Configuracoes.empresa.token && r.flags == "CONFIG_MENSAGEM_EMAIL");
                if (conexaoErp != null)
                {
                    intent.PutExtra(Intent.ExtraText, conexaoErp.valor);
                }
                else
                {
                    intent.PutExtra(Intent.ExtraText, $"Orçamento enviado pela empresa {Configuracoes.empresa.nome}, no valor de R$ {FormataString.CasasDecimais(pedido.valorTotalVenda.ToString(), 2)}.");
                }
                intent.PutExtra(Intent.ExtraSubject, $"Pedido Nº: {(pedido.codigoPedidoErp > 0 ? pedido.codigoPedidoErp : pedido.codigo)}");
                intent.PutExtra(Intent.ExtraStream, uri);
                if (pedido.pedidoEndereco != null && !String.IsNullOrEmpty(pedido.pedidoEndereco.email))
                {
                    var emails = pedido.pedidoEndereco.email.ToLower().Split(";", StringSplitOptions.None);
                    intent.PutExtra(Intent.ExtraEmail, emails);
                }
                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                ToastAlert.error(context, ex.Message);
            }
        }

        /// <summary>
        /// Blocks on getItens through .Result, then builds company lines, the customer, the date, a
        /// totals table and an item table, and wraps them in a styled HTML page. Exceptions
        /// propagate to the caller.
        /// </summary>
        public static string gerarHtml(Pedido pedido)
        {
            try
            {
                pedido = getItens(pedido).Result;
                StringBuilder sb = new StringBuilder();
                sb.Append($"<h3>{Configuracoes.empresa.nome}</h3>");
                sb.Append($"<h3>{Configuracoes.empresa.endereco}</h3>");
                sb.Append($"<h3>{Configuracoes.empresa.fone}</h3>");
                sb.Append($"<h3>{Configuracoes.empresa.cnpjCpf}</h3>");
                sb.Append($"<h3>{Configuracoes.empresa.inscricaoMunicipal}</h3>");

                sb.Append($"<h3>{pedido.nomeCliente}</h3>");
                // Convert.ToDateTime parses dataCadastro with the current culture, and the result
                // is shown as day/month/year with a 24-hour time.
                sb.Append($"<p>{Convert.ToDateTime(pedido.dataCadastro).ToString("dd/MM/yyyy HH:mm:ss")}</p>");
                sb.Append($"<table><tr><th>Bruto R$</th><th>Desc. R$</th><th>Acrésc. R$</th><th>Líq. R$</th></tr><tr><td>{FormataString.CasasDecimais(pedido.valorTotalProduto.ToString(), 2)}</td><td>{FormataString.CasasDecimais(pedido.desconto.ToString(), 2)}</td><td>{FormataString.CasasDecimais(pedido.acrescimo.ToString(), 2)}</td><td>{FormataString.CasasDecimais(pedido.valorTotalVenda.ToString(), 2)}</td></tr></table>");
                sb.Append("<p></p>");


                StringBuilder builderItens = new StringBuilder();
                // Adds one table row per item, in the order the DAO returned them. Monetary
                // columns use two decimals, and quantidade is printed as is.
                pedido.itensPedido.ForEach(r =>
                {
                    builderItens.Append($"<tr><td>{r.item}</td><td>{r.produtoNome}</td><td>{r.quantidade}</td><td>{FormataString.CasasDecimais(r.valorUnitario.ToString(), 2)}</td><td>{FormataString.CasasDecimais(r.valorTotal.ToString(), 2)}</td></tr>");
                });

                sb.Append($"<table><tr><th>Item</th><th>Produto</th><th>Quant.</th><th>Valor. R$</th><th>Total. R$</th></tr>{builderItens}</table>");
                sb.Append("<p></p>");

                // In this interpolated verbatim string, doubled braces produce literal CSS braces,
                // while {sb} inserts the body built above.
                string html = $@"<!DOCTYPE html><html><head><style>table {{font-family: arial, sans-serif;border-collapse: collapse;width: 100%;}} td,th {{border: 1px solid black;text-align: left;padding: 8px;}} tr:nth-child(even) {{background-color: #dddddd;}}@media (min-width: 858px) {{html {{font-size: 13px;}}}}@media (min-width: 780px) {{html {{font-size: 12px;}}}}@media (min-width: 702px) {{html {{font-size: 11px;}}}}@media (min-width: 724px) {{html {{font-size: 10px;}}}}@media (max-width: 623px) {{html {{font-size: 9px;}}}}</style></head><body>{sb}</body></html>";

                return html;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fills the order's related data in place and returns the same instance. Items and address
        /// are loaded by pedido.codigo, and installments are loaded only when missing. The payment
        /// plan is looked up by codigoPlano among the current company's plans, and the NFC-e by
        /// store, ERP code, number and series.
        /// </summary>
        private static async Task<Pedido> getItens(Pedido pedido)
        {
            using (var dao = new ItensPedidoDao())
            {
                var itens = await dao.GetIdPedidoAsync(pedido.codigo);
                pedido.itensPedido = itens;
            }

            using (var dao = new PedidoEnderecoDao())
            {
                var endereco = await dao.GetForPedidoAsync(pedido.codigo);
                pedido.pedidoEndereco = endereco;
            }

            // An installment list the caller already filled is kept. Only a null or empty list is
            // reloaded.
            if (pedido.parcelamentoPedidoList == null || pedido.parcelamentoPedidoList.Count == 0)
            {
                using (var dao = new ParcelamentoPedidoDao())
                {
                    pedido.parcelamentoPedidoList = dao.GetListAsync(pedido.codigo).Result;
                }
            }

            using (var _planoPagamentoDao = new PlanoPagamentoDao())
            {
                var data = _planoPagamentoDao.GetListAsync(Convert.ToInt32(Configuracoes.empresa.codigo), false).Result;
                // If no plan has codigoPrazo equal to codigoPlano, planoPagamento becomes null.
                pedido.planoPagamento = data.Where(r => r.codigoPrazo == pedido.codigoPlano).FirstOrDefault();
            }

            using (var _nfceDao = new NfceDao())
            {
                pedido.nfce = await _nfceDao.FirstAsync(pedido.codigoLoja, pedido.codigoPedidoErp, pedido.numeroNfce, pedido.serieNfce);
            }

            return await Task.FromResult(pedido);
        }


        /// <summary>
        /// Saves the WebView as "{codigo}.png" in the same folder the PDFs use and returns its full
        /// path. The bitmap takes the WebView's measured size, so the view must already have been
        /// measured with a nonzero width and height, or CreateBitmap throws.
        /// </summary>
        private static string CreateBitmapImage(Context context, WebView webView, Pedido pedido)
        {
            String localDir = context.GetExternalFilesDir(null).AbsolutePath;
            var nameFolder = (new File($"{localDir}", $"Sellevo/PdvErpMobile/")).ToString();
            if (!Directory.Exists(nameFolder))
            {
                Directory.CreateDirectory(nameFolder);
            }

            var file = new FileInfo(Path.Combine(nameFolder, $"{pedido.codigo}.png"));

            try
            {
                Bitmap returnedBitmap = Bitmap.CreateBitmap(webView.MeasuredWidth, webView.MeasuredHeight, Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(returnedBitmap);
                Paint paint = new Paint();
                int height = returnedBitmap.Height;
                canvas.DrawBitmap(returnedBitmap, 0, height, paint);
                // The WebView paints itself onto the canvas backed by returnedBitmap, which is the
                // image that gets saved.
                webView.Draw(canvas);

                var dir = new File(file.DirectoryName);
                if(!dir.Exists())
                {
                    dir.Mkdirs();
                }

                File file3 = new File(dir, file.FullName);
                MemoryStream stream = new MemoryStream();
                // PNG is lossless, so the quality value 100 does not change the output. The
                // encoded bytes are then written to the file's path, replacing any earlier image
                // for this order.
                returnedBitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                byte[] bitmapdata = stream.ToArray();
                FileOutputStream fileOuputStream = new FileOutputStream(file.FullName);
                fileOuputStream.Write(bitmapdata);
                stream.Flush();
                stream.Close();
                PdfDocument document = new PdfDocument();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return file.FullName;
        }


    }
}
