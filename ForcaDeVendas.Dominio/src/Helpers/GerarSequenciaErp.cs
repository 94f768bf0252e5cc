/*
 * Computes the next ERP sequence number for a table and store, and can record a new sale sequence.
 * IncrementaSequenciaErp validates the table and column names, reads the highest existing value
 * for a group of related store codes, and adds one. For most tables it then probes the matching
 * data table for the composed code (store followed by sequence) and keeps incrementing until no
 * row is found. GeraCodigo builds that same composed code, and InsertSequenciaNvenda feeds the
 * computed sequence into a new SEQ_NVENDA2 row.
 */
using ForcaDeVendas.Dominio.PDVErp.Dao;
using ForcaDeVendas.Dominio.PDVErp.Models;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using System;
using System.Text.RegularExpressions;

namespace ForcaDeVendas.Dominio.Helpers
{
    /// <summary>
    /// FindObject, which runs every query here, is inherited from ContextPdvErp.
    /// </summary>
    public class GerarSequenciaErp : ContextPdvErp
    {
        /// <summary>
        /// Returns the store group's highest value in campo plus one, skipping any sequence whose
        /// composed code already exists in the target table. Any failure surfaces as a plain
        /// Exception whose message carries the table, column and store.
        /// </summary>
        public double IncrementaSequenciaErp(string tabela, string campo, int codigoLoja)
        {
            try
            {
                string storeSelect;
                double generatorCode = 0;
                double generatorNextCode = 0;
                double nextCode = 0;
                double storeSelectedInt = 0;
                string codeCampo = String.Empty;

                PDVMobile.Models.Conexao conexao = new PDVMobile.Dao.ConexaoDao().GetAsync(1).Result;

                // Both names are concatenated straight into SQL text, so they are checked before
                // any query is built; codigoLoja is an int and needs no check.
                ValidarIdentificador(tabela);
                ValidarIdentificador(campo);

                string with = " WITH (NOLOCK) WHERE ";
                string store = codigoLoja.ToString();
                // Chooses which CODLOJA values share the sequence. Store 52 gives IN (52, 5),
                // because its second digit is not zero. Store 5 gives IN (5, 51, 52, ..., 59).
                // Store 20 also takes the else branch and gives IN (20, 201, ..., 209).
                if (store.Length == 2 && store[1] != '0')
                {
                    storeSelect = "SELECT ISNULL(MAX(" + campo + "),0) MA FROM " + tabela + " " + "WITH (NOLOCK)" + " WHERE " + "CODLOJA" + " IN (" + codigoLoja + ", " + store[0] + ")";
                }
                else
                {
                    storeSelect = "SELECT ISNULL(MAX(" + campo + "),0) MA FROM " + tabela + " " + "WITH (NOLOCK)" + " WHERE " + "CODLOJA" + " IN (" + codigoLoja + ", " + store + "1, " + store + "2, " + store + "3, " + store + "4, " + store + "5, " + store + "6, " + store + "7, " + store + "8, " + store + "9)";
                }
                // ISNULL makes an empty group yield 0 rather than NULL, so that case reaches the
                // else branch below.
                storeSelectedInt = Convert.ToDouble(FindObject(storeSelect));

                // A result of 0 means the group has no positive value yet; the method then throws
                // instead of starting a sequence.
                if (storeSelectedInt > 0)
                {
                    generatorCode = (storeSelectedInt + 1);
                    nextCode = generatorCode;
                    // For these tables the max plus one is returned as is, with no check against a
                    // data table.
                    if (tabela == "SEQ_TITPARCELAS" || tabela == "SEQ_NFISCAL" || tabela == "SEQ_NFISCAL_DEV" || tabela == "SEQ_NFISCAL_DEVC"
                        || tabela == "RECIBO_CTASREC" || tabela == "RECIBO_CTASPAG" || tabela == "NFDEVCLIENTES" || tabela == "NFDEVOLUCAO"
                        || tabela == "CONFIG_CFOP_PADRAO" || tabela == "MAPARESUMO_ECF" || tabela == "SEQ_NFCOMPRAS")
                    {
                        return nextCode;
                    }
                    else
                    {
                        // Defaults used when the switch has no case: the CODIGO column of a table
                        // with the same name.
                        codeCampo = "CODIGO";
                        string newTabela = tabela;
                        try
                        {
                            switch (newTabela)
                            {
                                case "SEQ_NVENDA2":
                                    codeCampo = "CODIGOVENDA";
                                    newTabela = "NVENDA2";
                                    break;
                                case "SEQ_ORCPERSON":
                                    codeCampo = "CODIGO";
                                    newTabela = "ORCPERSON";
                                    break;
                                case "SEQ_ORDEMSERV":
                                    codeCampo = "CODIGO";
                                    newTabela = "ORDEMSERV";
                                    break;
                                case "PEDFOR":
                                    codeCampo = "CODIGOPEDIDO";
                                    newTabela = "PEDFOR";
                                    break;
                                case "MAPARESUMO_OBS":
                                    codeCampo = "NUMEROMAPA";
                                    newTabela = "MAPARESUMO_OBS";
                                    break;
                                case "PRODGRADE":
                                    codeCampo = "CODIGOPROGRADE";
                                    newTabela = "PRODGRADE";
                                    break;
                                case "DEV_VENDA":
                                    codeCampo = "CODIGODEV";
                                    newTabela = "DEV_VENDA";
                                    break;
                                case "ENTREGA_PARCIAL":
                                    codeCampo = "CODIGOENTREGA";
                                    newTabela = "ENTREGA_PARCIAL";
                                    break;
                                case "CUSTODIACHEQUES":
                                    codeCampo = "CODIGOCUSTODIA";
                                    newTabela = "CUSTODIACHEQUES";
                                    break;
                                case "TRANSPRO":
                                    codeCampo = "CODIGOTRANS";
                                    newTabela = "TRANSPRO";
                                    break;
                                case "SEQ_TRANSPRODLOJA":
                                    codeCampo = "CODIGO";
                                    newTabela = "TRANSPRODLOJA";
                                    break;
                                case "SEQ_TRANS_ENT_SAI":
                                    codeCampo = "CODIGO";
                                    newTabela = "TRANS_ENT_SAI";
                                    break;
                                case "LOG_NVENDA2":
                                    codeCampo = "IDENTIFICADOR";
                                    newTabela = "LOG_NVENDA2";
                                    break;
                                case "NFE_INFO_COMP":
                                    codeCampo = "CODIGO_EFD";
                                    newTabela = "NFE_INFO_COMP";
                                    break;
                                default:
                                    break;
                            }
                            // Example: store 5, generatorCode 13 queries CODIGO=513; if that row
                            // exists it tries 514, and so on. The loop ends only when a probe
                            // converts to 0 or less, or a query throws.
                            while (true)
                            {
                                // With the format, `with` puts WITH (NOLOCK) WHERE before the
                                // column. The value is the store digits followed by the sequence
                                // digits, the same form GeraCodigo produces.
                                storeSelect = string.Format("SELECT {0} MA FROM {1} {2} {3}={4}{5}", codeCampo, newTabela, with, codeCampo, codigoLoja, generatorCode);
                                storeSelectedInt = Convert.ToDouble(FindObject(storeSelect));
                                // A positive value means the composed code is already taken in the
                                // target table.
                                if (storeSelectedInt > 0)
                                {
                                    generatorCode = generatorCode + 1;
                                }
                                else
                                {
                                    nextCode = generatorCode;
                                    break;
                                }
                            }
                            return nextCode;
                        }
                        catch (Exception w)
                        {
                            // This message is wrapped again by the outer catch, so the reason text
                            // ends up nested inside a second copy of the same header.
                            throw new Exception("Falha ao gerar o código, o código original será utilizado."
                                + "\n\nMotivo:" + "\n" + w.Message + "\n\n SEQUENCIA SCE:\n "
                                + String.Format("tabela: {0}, campo: {1}, codigoLoja: {2}"
                                        , tabela, campo, codigoLoja));
                        }
                    }
                }
                else
                {
                    // Thrown when the group's maximum is 0 or less. The outer catch then rewraps
                    // it.
                    throw new Exception("Falha ao gerar o código, o código original será utilizado. \n\n SEQUENCIA SCE:\n "
                        + String.Format("tabela: {0}, campo: {1}, codigoLoja: {2}"
                        , tabela, campo, codigoLoja));
                }
            }
            catch (System.Exception ex)
            {
                // Every failure leaves as a plain Exception, including the ArgumentException from
                // ValidarIdentificador and database errors. The original exception is kept only as
                // message text, not as InnerException.
                throw new Exception("Falha ao gerar o código, o código original será utilizado."
                                 + "\n\nMotivo:" + "\n" + ex.Message + "\n\n SEQUENCIA SCE:\n "
                                 + String.Format("tabela: {0}, campo: {1}, codigoLoja: {2}"
                                         , tabela, campo, codigoLoja));
            }
        }

        /// <summary>
        /// An ERP code is the store code followed by the sequence: store 5, sequence 12 gives 512.
        /// </summary>
        public double GeraCodigo(double sequencia, int codigoLoja)
        {
            // The parts are joined as text rather than added, so store 5 with sequence 12 gives
            // 512, not 17.
            return Convert.ToDouble(string.Format("{0}{1}", codigoLoja, sequencia));
        }

        /// <summary>
        /// Takes the store's next sale sequence and records it in SEQ_NVENDA2.
        /// </summary>
        public SEQ_NVENDA2 InsertSequenciaNvenda(int codigoLoja)
        {
            // The sequence is the store group's highest SEQUENCIA plus one, moved past any value
            // whose composed code already exists in NVENDA2.CODIGOVENDA. If that step throws,
            // nothing is inserted.
            var sequencia = new SEQ_NVENDA2
            {
                SEQUENCIA = IncrementaSequenciaErp("SEQ_NVENDA2", "SEQUENCIA", codigoLoja),
                CODLOJA = codigoLoja
            };
            // The using block disposes the DAO once the insert completes.
            using (var dao = new SEQ_NVENDA2Dao())
            {
                // Result blocks until the async insert finishes, and the method returns whatever
                // the DAO gives back. A failed insert surfaces here wrapped in an
                // AggregateException.
                return dao.InsertAsync(sequencia).Result;
            }
        }

        /// <summary>
        /// Accepts only names that start with a letter or underscore and continue with letters,
        /// digits or underscores. Null, an empty string, spaces, brackets, dots and quotes are all
        /// rejected.
        /// </summary>
        private static void ValidarIdentificador(string nome)
        {
            if (nome == null || !Regex.IsMatch(nome, "^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                throw new ArgumentException("Identificador inválido: " + nome);
            }
        }
    }
}
