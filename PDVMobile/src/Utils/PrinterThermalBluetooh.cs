/*
 * Prints a sales-order receipt on a Bluetooth thermal printer. Printer first calls getInfors,
 * which reloads the order, its items, delivery address and NFC-e record, and fills the store's
 * payment plans into listPlanoPagamento. It blocks on each DAO call. Only if the shared
 * UtilsPrinter.mService reports State 3 does it stream lines through UtilsPrinter: store header,
 * customer block, item lines, payment totals, an optional NFC-e second copy with QR code and tax
 * footer, and a closing footer. Otherwise it opens a connection dialog. Printing depends on
 * getInfors running first, because the payment line reads the list it fills.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Util;
using Com.Sellevoprinter.Sdk;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Java.Math;
using Java.Text;
using Java.Util;
using PDVMobile.AlertDialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using Encoder = ZXing.QrCode.Internal.Encoder;

namespace PDVMobile.Utils
{
    public class PrinterThermalBluetooh
    {
        /// <summary>
        /// Context used for reading preferences, opening the connection dialog and building the
        /// UtilsPrinter.
        /// </summary>
        private readonly Context activity;
        /// <summary>
        /// Printer wrapper whose modeloImpressao is set again on every Printer call before anything
        /// width-dependent is sent.
        /// </summary>
        private UtilsPrinter printer;
        /// <summary>
        /// Payment plans of the store, replaced by getInfors on each print and searched by
        /// codigoPrazo for the payment line.
        /// </summary>
        List<PlanoPagamento> listPlanoPagamento = new List<PlanoPagamento>();

        public PrinterThermalBluetooh(Context activity)
        {
            this.activity = activity;
            this.printer = new UtilsPrinter(activity);
        }

        /// <summary>
        ///  Monta o layout para impressão
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="empresa"></param>
        public void Printer(Pedido dataSet, Empresa empresa)
        {
            // Any exception is only logged, including a failed lookup, a missing address or plan,
            // or a bad date. Lines already sent stay printed, the rest are skipped, and the caller
            // is not told.
            try
            {
                // Only the argument's codigo is used; the order is replaced by the stored copy
                // with items, address and NFC-e attached.
                dataSet = getInfors(dataSet, empresa);
                // mService is static and shared by all UtilsPrinter instances, so the connection
                // is checked once here before any bytes are written.
                if (UtilsPrinter.mService != null
                    && UtilsPrinter.mService.State == 3)
                {
                    // ESCInit is sent first so formatting left from an earlier job does not carry
                    // over.
                    printer.Send(Command.ESCInit);
                    var displayCab = "Codigo   Produto   Qt   Uni   Vl";
                    // The model is read from preferences per call; both the font command below and
                    // the width of linhaPontilhada depend on it.
                    printer.modeloImpressao = PreferenceUtils.modeloImpressao(activity);
                    if (printer.modeloImpressao != 0)
                    {
                        // Bytes 27, 77 form the ESC/POS font-select command (ESC M). A nonzero
                        // model uses font 0 with the short header and 32-character separators.
                        byte[] cmd = { 27, 77, 0 };
                        printer.Send(cmd);
                    }
                    else
                    {
                        // Model 0 selects font 1, the smaller font, which fits the wider header
                        // below and the 42-character separators.
                        byte[] cmd = { 27, 77, 1 };
                        printer.Send(cmd);
                        displayCab = "Codigo         Produto      Qt   Uni   Vl";
                    }

                    /*
                     *  DADOS DA EMPRESA
                     */
                    printer.Send(string.Format("Empresa: {0}", empresa.nome));
                    printer.Send(string.Format("Tel.: {0}", empresa.fone));
                    printer.Send(string.Format("Cnpj/Cpf: {0}", empresa.cnpjCpf));
                    printer.Send(string.Format("End.: {0}", empresa.endereco));
                    printer.linhaPontilhada();

                    /*
                     *  DADOS DO CLIENTE
                     */
                    printer.Send("Dados do cliente", UtilsPrinter.ALIGN_CENTER);
                    printer.linhaPontilhada();
                    printer.Send(string.Format("Cliente: {0}", dataSet.nomeCliente));
                    printer.Send(string.Format("End.: {0}", dataSet.pedidoEndereco.endereco));
                    printer.Send(string.Format("Cidade: {0} - {1}", dataSet.pedidoEndereco.cidade, dataSet.pedidoEndereco.estado));
                    printer.Send(string.Format("Cnpj/Cpf: {0}", dataSet.cnpjCpf));
                    // The ERP order number is printed when positive, otherwise the local codigo;
                    // e.g. codigoPedidoErp 0 and codigo 15 print "N: 15".
                    printer.Send(string.Format("N: {0} - Data: {1}", dataSet.codigoPedidoErp > 0 ? dataSet.codigoPedidoErp : dataSet.codigo, Convert.ToDateTime(dataSet.dataCadastro).ToString("dd/MM/yyyy HH:mm")));
                    printer.linhaPontilhada();

                    /*
                     *  DADOS ITENS DO PEDIDO 
                     */
                    printer.Send(displayCab);
                    printer.linhaPontilhada();

                    /*
                     *  CORPO DA IMPRESSÃO 
                     * (Colocar todos os itens da nota para ser impresso)
                     */
                    dataSet.itensPedido.ForEach(r =>
                    {
                        // Each item takes two lines: code and name on the left, then quantity,
                        // unit price and total right-aligned, each formatted to 2 decimals by
                        // FormataString.CasasDecimais.
                        var ln1 = string.Format("{0}   {1}", r.codigoProduto, r.produtoNome);
                        var ln2 = string.Format("{0}   {1}   {2}", FormataString.CasasDecimais(r.quantidade.ToString(), 2),
                            FormataString.CasasDecimais(r.valorUnitario.ToString(), 2),
                            FormataString.CasasDecimais(r.valorTotal.ToString(), 2));
                        printer.Send(ln1);
                        printer.Send(ln2, UtilsPrinter.ALIGN_RIGHT);
                    });
                    printer.linhaPontilhada();

                    /*
                    *  DADOS DO PAGAMENTO
                    */
                    string pdg = "Forma pagto: " + listPlanoPagamento.SingleOrDefault(r => r.codigoPrazo == dataSet.codigoPlano).nome;
                    // The plan is found with SingleOrDefault on codigoPrazo == codigoPlano. Two
                    // matches throw, and no match gives null, so reading nome throws. In both
                    // cases the outer catch logs it and nothing after the items is printed.
                    printer.Send(pdg); //Left
                    // Only one adjustment line is printed: the surcharge when positive, otherwise
                    // the discount, even when it is zero.
                    if (dataSet.acrescimo > 0)
                        printer.Send("Acresc. R$   " + FormataString.CasasDecimais(dataSet.acrescimo.ToString(), 2), UtilsPrinter.ALIGN_RIGHT);
                    else
                        printer.Send("Desc. R$   " + FormataString.CasasDecimais(dataSet.desconto.ToString(), 2), UtilsPrinter.ALIGN_RIGHT);
                    // Gross is the product total and net is the sale total, so the net value
                    // already includes the adjustment above.
                    printer.Send("Valor Bruto R$    " + FormataString.CasasDecimais(dataSet.valorTotalProduto.ToString(), 2), UtilsPrinter.ALIGN_RIGHT);
                    printer.Send("Valor Liq. R$     " + FormataString.CasasDecimais(dataSet.valorTotalVenda.ToString(), 2), UtilsPrinter.ALIGN_RIGHT);
                    printer.linhaPontilhada();


                    /*
                    *  IMPRESSÃO DA NFCE
                    */
                    if (PreferenceUtils.enablePrinterQrcode(activity) 
                        && !string.IsNullOrEmpty(dataSet.qrCodeNfce) 
                        && dataSet.nfce != null)
                    {
                        // This block runs only when QR printing is enabled in preferences, the
                        // order has QR text, and an NFC-e record was found. It therefore follows a
                        // second separator line.
                        printer.linhaPontilhada();
                        printer.Send("SEGUNDA VIA DA NFCE", UtilsPrinter.ALIGN_CENTER);
                        // TipoAmbienteNfce 1 prints the production notice; any other value prints
                        // the homologation notice.
                        if (dataSet.nfce.TipoAmbienteNfce == 1)
                        {
                            printer.Send("EMITIDA EM AMBIENTE DE PRODUCAO", UtilsPrinter.ALIGN_CENTER);
                        }
                        else
                        {
                            printer.Send("EMITIDA EM AMBIENTE DE HOMOLOGACAO - SEM VALOR FISCAL", UtilsPrinter.ALIGN_CENTER);
                        }
                        // The contingency flag is converted by Converters.TOBoolean, and the
                        // notice is added in addition to the environment line.
                        if (Converters.TOBoolean(dataSet.nfce.ContigenciaNfce))
                        {
                            printer.Send("EMITIDA EM CONTINGENCIA - PENDENTE DE AUTORIZACAO", UtilsPrinter.ALIGN_CENTER);
                        }

                        // Both the number and the emission lines take the series from the order,
                        // not from the NFC-e record.
                        printer.Send(string.Format("Numero: {0} - Serie - {1}", dataSet.nfce.NumeroNfce, dataSet.serieNfce), UtilsPrinter.ALIGN_CENTER);
                        printer.Send(string.Format("Emissao: {0} - Serie - {1}", dataSet.nfce.DataAutorizacaoNfce, dataSet.serieNfce), UtilsPrinter.ALIGN_CENTER);
                        printer.linhaPontilhada();

                        printer.Send("Consulte pela chave de acesso em", UtilsPrinter.ALIGN_CENTER);
                        printer.Send("CHAVE DE ACESSO", UtilsPrinter.ALIGN_CENTER);
                        printer.Send(dataSet.nfce.ChaveNfce, UtilsPrinter.ALIGN_CENTER);
                        printer.linhaPontilhada();

                        printer.Send("CONSUMIDOR", UtilsPrinter.ALIGN_CENTER);
                        printer.Send(dataSet.nfce.CnpjCpfCliente + " - CONSUMIDOR", UtilsPrinter.ALIGN_CENTER);
                        printer.linhaPontilhada();

                        printer.Send("Consulta via leitor de QrCode");
                        // The QR code is rendered as a bitmap by createImgQrCode, not through the
                        // printer's own barcode command.
                        printer.createImgQrCode(dataSet.qrCodeNfce);

                        // The tax footer prints only when exactly one NFCE parameter with flag
                        // DE_OLHO_NO_IMPOSTO exists and its status is true. Duplicates make
                        // SingleOrDefault throw.
                        Parametro deOlhonoimposto = Configuracoes.listParametro.SingleOrDefault(r => r.flags == "DE_OLHO_NO_IMPOSTO" && r.tipoTabela == TipoParametro.NFCE ); //Lei do de olho no imposto
                        bool enableParametroDeOlhonoimposto = deOlhonoimposto != null && deOlhonoimposto.status;
                        if (enableParametroDeOlhonoimposto)
                        {
                            // The footer text is built by ErpCalculos.NfceRodapeNota from the
                            // reloaded order.
                            string line = ErpCalculos.NfceRodapeNota(dataSet); //Lei do de olho no imposto
                            
                            printer.Send(line, UtilsPrinter.ALIGN_CENTER); //Lei do de olho no imposto
                        }
                    }

                    printer.linhaPontilhada();
                    printer.Send("www.pdv-loja.example", UtilsPrinter.ALIGN_CENTER);
                    // Two empty lines feed paper after the footer.
                    printer.printNewLine();
                    printer.printNewLine();
                }
                else
                {
                    // When not connected, nothing is printed. The dialog offers a connection, and
                    // the receipt is not retried afterwards.
                    var dialog = new DialogConectBluetooh(activity);
                    dialog.Show();
                }
            }
            catch (Exception e)
            {
                // Errors go only to the console and the Android log under the class tag.
                Console.WriteLine(e.Message);
                Log.Error("PrinterThermalBluetooh", e.Message);
            }
        }

        /// <summary>
        /// Consulta infors para a impressão
        /// </summary>
        /// <param name="pedido"></param>
        private Pedido getInfors(Pedido pedido, Empresa empresa)
        {
            /*
             * Dados da loja
             */
            using (var planoPagamentoDao = new PlanoPagamentoDao())
                listPlanoPagamento = planoPagamentoDao.GetListAsync(Convert.ToInt32(empresa.codigo)).Result;

            /*
             * Dados do pedido
             */
            using (var pedidoDao = new PedidoDao())
                pedido = pedidoDao.GetAsync(pedido.codigo).Result;


            // Every DAO call is awaited with .Result, so the calling thread blocks until each
            // query finishes. Each DAO is disposed right after its single call.
            using (var itensPedidoDao = new ItensPedidoDao())
            {
                List<ItensPedido> listItens = itensPedidoDao.GetIdPedidoAsync(pedido.codigo).Result;
                pedido.itensPedido = listItens;
            }

            /*
             * Dados do endereço do pedido
             */
            using (var pedidoEnderecoDao = new PedidoEnderecoDao())
                pedido.pedidoEndereco = pedidoEnderecoDao.GetForPedidoAsync(pedido.codigo).Result;



            /*
             * Dados da NFC-e 
             */
            using (var nfceDao = new NfceDao())
                pedido.nfce = nfceDao.FirstAsync(pedido.codigoLoja, pedido.codigoPedidoErp, pedido.numeroNfce, pedido.serieNfce).Result;
            // The NFC-e record is matched on store, ERP order, NFC-e number and series. It may be
            // null, which Printer checks before printing the NFC-e block.
            return pedido;
        }
    }
}
