/*
 * Renders one order (Pedido) as a PDF with iText, saves it in the app's external files folder and
 * returns the file's full path. After a platform check it makes sure the folder exists and names
 * the file after the order code. It builds two fonts and two styles that every table shares, then
 * adds its content in order: company header lines, client table, item table, totals table, payment
 * plan line, an optional QR image, the installments table and a closing note. It reads static
 * company data and the homologation flag from Configuracoes, and it can write back to
 * pedido.qrCodeNfce.
 */
using System;
using System.IO;
using Android.Content;
using Android.OS;
using Java.IO;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using Path = System.IO.Path;
using CheckBox = Android.Widget.CheckBox;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Helpers;
using iText.Kernel.Font;
using iText.Layout.Properties;
using Android.Graphics;
using iText.IO.Image;
using iText.Kernel.Colors;
using Java.Lang;
using iText.Layout.Borders;

namespace PDVMobile.Utils
{
    /// <summary>
    /// Holds one static method and keeps no state between calls.
    /// </summary>
    public class CreateDocumentPdfV2
    {
        /// <summary>
        /// The method reads pedido.pedidoEndereco, planoPagamento, itensPedido,
        /// parcelamentoPedidoList and Configuracoes.empresa without null checks, so each must be
        /// set. The returned path is only valid because the document is closed just before the
        /// return.
        /// </summary>
        public static string CreatPdf(Context context, Pedido pedido)
        {
            // Below API level KitKat the user sees a toast and the caller gets an exception, so no
            // file is created.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Kitkat)
            {
                ToastAlert.Infor(context, "Versão do seu smartphone não suportada.", Android.Views.GravityFlags.Bottom, Android.Widget.ToastLength.Short);
                throw new System.Exception("Versão do seu smartphone não suportada.");
            }                

            // GetExternalFilesDir(null) is the app-specific storage root, and the nested subfolder
            // path is appended to it.
            string fullDocuPath = new Java.IO.File(context.GetExternalFilesDir(null).AbsolutePath, "Sellevo/PdvErpMobile/").ToString();   

            // CreateDirectory makes every missing level of the nested path in one call.
            if (!Directory.Exists(fullDocuPath))
            {
                Directory.CreateDirectory(fullDocuPath);
            }                

            FileInfo file = null;

            // The ERP code wins when it is positive. For example, codigoPedidoErp 0 with codigo 57
            // gives "Pedido Nº 57.pdf".
            if (pedido.codigoPedidoErp > 0)
            {
                file = new FileInfo(Path.Combine(fullDocuPath, $"Pedido Nº {pedido.codigoPedidoErp}.pdf"));
            }
            else
            {
                file = new FileInfo(Path.Combine(fullDocuPath, $"Pedido Nº {pedido.codigo}.pdf"));
            }
           
            // The built-in Helvetica fonts need no font file. 'style' is bold, centered and light
            // gray for header cells. 'styleRigth' right-aligns numeric cells.
            PdfFont boldFont = PdfFontFactory.CreateFont(iText.IO.Font.Constants.StandardFonts.HELVETICA_BOLD);
            PdfFont cellFont = PdfFontFactory.CreateFont(iText.IO.Font.Constants.StandardFonts.HELVETICA);
            Style style = new Style();
            style.SetFont(boldFont).SetBackgroundColor(ColorConstants.LIGHT_GRAY).SetTextAlignment(TextAlignment.CENTER);
            Style styleRigth = new Style();                                 
            styleRigth.SetFont(cellFont).SetTextAlignment(TextAlignment.RIGHT);

            // Writer, PdfDocument and Document are chained. Content reaches the file only when
            // _document is closed at the end.
            PdfWriter writer = new PdfWriter(file);
            PdfDocument _pdfDocument = new PdfDocument(writer);
            Document _document = new Document(_pdfDocument);          
            _document.Add(new Paragraph($"Empresa: {Configuracoes.empresa.nome}").SetFont(boldFont));
            _document.Add(new Paragraph($"Tel.: {Configuracoes.empresa.fone}").SetFont(boldFont));
            _document.Add(new Paragraph($"Cnpj/Cpf: {Configuracoes.empresa.cnpjCpf}").SetFont(boldFont));
            _document.Add(new Paragraph($"End.: {Configuracoes.empresa.endereco}").SetFont(boldFont));
            // Uses the same code choice as the file name. dataCadastro goes through
            // Convert.ToDateTime and is printed as day/month/four-digit year with 24-hour time and
            // seconds.
            string firstHeaderRow = $"Orçam.: {(pedido.codigoPedidoErp > 0 ? pedido.codigoPedidoErp : pedido.codigo)} - Data: {System.Convert.ToDateTime(pedido.dataCadastro).ToString("dd/MM/yyyy HH:mm:ss")}";
            _document.Add(new Paragraph(firstHeaderRow).SetFont(boldFont));
            // A one-column table at full page width. iText repeats header cells on each page the
            // table spans.
            Table tableCliente = new Table(1);
            tableCliente.SetWidth(UnitValue.CreatePercentValue(100));   
            tableCliente.AddHeaderCell(new Cell().Add(new Paragraph("Dados do cliente")).AddStyle(style));            
            tableCliente.AddCell(new Cell().Add(new Paragraph($"Cliente: {pedido.nomeCliente}")).SetFont(cellFont));
            tableCliente.AddCell(new Cell().Add(new Paragraph($"End.: {pedido.pedidoEndereco.endereco}")).SetFont(cellFont));
            tableCliente.AddCell(new Cell().Add(new Paragraph($"Cidade: {pedido.pedidoEndereco.cidade} - {pedido.pedidoEndereco.estado}")).SetFont(cellFont));
            tableCliente.AddCell(new Cell().Add(new Paragraph($"Cnpj/Cpf: {pedido.cnpjCpf}")).SetFont(cellFont));
            _document.Add(tableCliente);
            // An empty paragraph is used as vertical space between tables.
            _document.Add(new Paragraph(""));
            // Cells fill rows left to right, so each item must add exactly five cells, in the
            // header order, to stay aligned.
            Table tableIntesPedido = new Table(5);
            tableIntesPedido.SetWidth(UnitValue.CreatePercentValue(100));
            tableIntesPedido.AddHeaderCell(new Cell().Add(new Paragraph("Item").AddStyle(style)));           
            tableIntesPedido.AddHeaderCell(new Cell().Add(new Paragraph("Produto").AddStyle(style)));
            tableIntesPedido.AddHeaderCell(new Cell().Add(new Paragraph("Quantidade").AddStyle(style)));
            tableIntesPedido.AddHeaderCell(new Cell().Add(new Paragraph("Valor R$").AddStyle(style)));
            tableIntesPedido.AddHeaderCell(new Cell().Add(new Paragraph("Total R$").AddStyle(style)));

            // If itensPedido is empty, only the header row is printed.
            pedido.itensPedido.ForEach(r =>
            {              
                tableIntesPedido.AddCell(new Cell().Add(new Paragraph(r.item.ToString()).AddStyle(styleRigth)));
                tableIntesPedido.AddCell(new Cell().Add(new Paragraph(r.produtoNome).SetFont(cellFont)));
                tableIntesPedido.AddCell(new Cell().Add(new Paragraph(r.quantidade.ToString()).AddStyle(styleRigth)));
                tableIntesPedido.AddCell(new Cell().Add(new Paragraph(FormataString.CasasDecimais(r.valorUnitario, 2)).AddStyle(styleRigth)));
                tableIntesPedido.AddCell(new Cell().Add(new Paragraph(FormataString.CasasDecimais(r.valorTotal.ToString(), 2)).AddStyle(styleRigth)));
            });


            _document.Add(tableIntesPedido);
            _document.Add(new Paragraph(""));
            Table tableTotal = new Table(3);
            tableTotal.SetWidth(UnitValue.CreatePercentValue(100));
            tableTotal.AddHeaderCell(new Cell().Add(new Paragraph("Buto R$").AddStyle(style)));
            tableTotal.AddHeaderCell(new Cell().Add(new Paragraph("Desconto R$").AddStyle(style)));            
            tableTotal.AddHeaderCell(new Cell().Add(new Paragraph("Líq. R$").AddStyle(style)));
            // The middle column, headed "Desconto R$", shows the acrescimo when it is positive,
            // and the desconto is then not printed. For example, acrescimo 5 with desconto 3
            // prints the 5.
            string txtDescAcres = string.Empty;
            if (pedido.acrescimo > 0)
            {
                txtDescAcres = FormataString.CasasDecimais(pedido.acrescimo.ToString(), 2);
            }
            else
            {
                txtDescAcres = FormataString.CasasDecimais(pedido.desconto.ToString(), 2);
            }
            tableTotal.AddCell(new Cell().Add(new Paragraph(FormataString.CasasDecimais(pedido.valorTotalProduto.ToString(), 2)).AddStyle(styleRigth)));
            tableTotal.AddCell(new Cell().Add(new Paragraph(txtDescAcres).AddStyle(styleRigth)));
            tableTotal.AddCell(new Cell().Add(new Paragraph(FormataString.CasasDecimais(pedido.valorTotalVenda.ToString(), 2)).AddStyle(styleRigth)));

            _document.Add(tableTotal);            
            _document.Add(new Paragraph($"Plano de pagamento: {pedido.planoPagamento.nome}").SetFont(boldFont));
            // This table is built here but added only after the QR image block.
            Table tableParcelamento = new Table(6);
            tableParcelamento.SetWidth(UnitValue.CreatePercentValue(100));
            tableParcelamento.AddHeaderCell(new Cell().Add(new Paragraph("PC").AddStyle(style)));
            tableParcelamento.AddHeaderCell(new Cell().Add(new Paragraph("Emissão").AddStyle(style)));
            tableParcelamento.AddHeaderCell(new Cell().Add(new Paragraph("Vencimento").AddStyle(style)));
            tableParcelamento.AddHeaderCell(new Cell().Add(new Paragraph("R$ Bruto").AddStyle(style)));
            tableParcelamento.AddHeaderCell(new Cell().Add(new Paragraph("Valor R$").AddStyle(style)));
            tableParcelamento.AddHeaderCell(new Cell().Add(new Paragraph("Forma Pagto").AddStyle(style)));

            // Emission and due dates use a two-digit year. A null formaPagamentoNome is printed as
            // empty, so each row still has six cells.
            pedido.parcelamentoPedidoList.ForEach(r =>
            {               
                tableParcelamento.AddCell(new Cell().Add(new Paragraph(r.parcela.ToString()).AddStyle(styleRigth)));
                tableParcelamento.AddCell(new Cell().Add(new Paragraph(r.emissao.ToString("dd/MM/yy")).AddStyle(styleRigth)));
                tableParcelamento.AddCell(new Cell().Add(new Paragraph(r.vencimento.ToString("dd/MM/yy")).AddStyle(styleRigth)));
                tableParcelamento.AddCell(new Cell().Add(new Paragraph(FormataString.CasasDecimais(r.valorBruto.ToString(),2)).AddStyle(styleRigth)));
                tableParcelamento.AddCell(new Cell().Add(new Paragraph(FormataString.CasasDecimais(r.valorTotal.ToString(),2)).AddStyle(styleRigth)));
                tableParcelamento.AddCell(new Cell().Add(new Paragraph(r.formaPagamentoNome != null ? r.formaPagamentoNome : string.Empty).SetFont(cellFont)));
            });

            // In homologation mode, with no QR text, the ERP code is written into
            // pedido.qrCodeNfce. The caller's object keeps this change after the method returns.
            if (Configuracoes.modoHomologacao && string.IsNullOrEmpty(pedido.qrCodeNfce))
            {
                pedido.qrCodeNfce = pedido.codigoPedidoErp.ToString(); 
                // The image comes from SolnonexBitmap.CreateImgITextQrCode, given the qrCodeNfce
                // text and 200, 200.
                Image imagem = SolnonexBitmap.CreateImgITextQrCode(context, pedido.qrCodeNfce, 200, 200);
                // A fixed position is in points from the page's bottom-left corner. The image
                // stays out of the text flow and does not push later content down.
                imagem.SetFixedPosition(210, 0);                
                _document.Add(imagem);
            }

            // This needs both the QR text and an nfce object to be present.
            if (!string.IsNullOrEmpty(pedido.qrCodeNfce) && pedido.nfce != null)
            {
                Image imagem = SolnonexBitmap.CreateImgITextQrCode(context, pedido.qrCodeNfce, 200, 200);
                imagem.SetFixedPosition(210, 0);
                _document.Add(imagem);
            }
            // Because the image has a fixed position, this table starts where the totals left off,
            // not below the image.
            _document.Add(tableParcelamento);  
            _document.Add(new Paragraph("Este documento não tem valor fiscal.").SetFont(boldFont).SetTextAlignment(TextAlignment.CENTER));
            // Closing flushes the content and releases the file, which must happen before the path
            // is handed back.
            _document.Close();
            return file.FullName;
        }
    }
}
