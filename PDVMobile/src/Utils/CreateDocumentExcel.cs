/*
 * Writes an order and its items to an .xlsx workbook in the app's external files folder, and
 * rebuilds an order from such a workbook picked through a content Uri. CreatFile writes a header
 * row plus one row per item, styled by the stylesheet from CreateStylesheet. It packs the order's
 * ERP code, local code, customer and store into the sheet name. OpenReader first copies the picked
 * file into that same folder via GetFileExcel and reads the codes back from the sheet name. It
 * then collects items in two passes: one by column position through shared strings, one by the
 * field names CreatFile stores as cell references. Both public methods stop below API level 19.
 */
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Webkit;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ForcaDeVendas.Dominio;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Sheet = DocumentFormat.OpenXml.Spreadsheet.Sheet;


namespace PDVMobile.Utils
{
    /// <summary>
    /// Has only static members and keeps no fields, so calls need no instance and no set order.
    /// </summary>
    public class CreateDocumentExcel
    {
        /// <summary>
        /// Cria arquivo em excel para baixar o pedido
        /// Um arquivo sera criado com tudo que foi digitado no app,
        /// e o nome do arquivo sera o numero do pedido 'Lan_Ped_Codigo'
        /// o nome da planilha guarda as informacoes do pedido
        /// no formato "V1&{0}&{1}&{2}&{3}"
        /// </summary>
        public static string CreatFile(Context context, Pedido pedido)
        {
            // API level 19 is the minimum; the user gets a toast and the caller still gets an
            // exception, so callers must catch it.
            if ((int)Build.VERSION.SdkInt < 19)
            {
                ToastAlert.Infor(context, "Versão do seu smartphone não suportada.");
                throw new Exception("Versão do seu smartphone não suportada.");
            }

            // Same folder GetFileExcel copies picked files into; it is created on first use.
            var ruta = new Java.IO.File(context.GetExternalFilesDir(null).AbsolutePath, "Sellevo/PdvErpMobile/").ToString();
            if (!System.IO.Directory.Exists(ruta))
                System.IO.Directory.CreateDirectory(ruta);

            FileInfo documentPath = null;
            // The ERP number wins when it is positive, otherwise the local code names the file;
            // e.g. codigoPedidoErp 0 and codigo 37 give Pedido_Numero_37.xlsx.
            if (pedido.codigoPedidoErp > 0)
                documentPath = new FileInfo(Path.Combine(ruta, $"Pedido_Numero_{(pedido.codigoPedidoErp)}.xlsx"));
            else
                documentPath = new FileInfo(Path.Combine(ruta, $"Pedido_Numero_{(pedido.codigo)}.xlsx"));

            // Create a spreadsheet document by supplying the filepath.
            // By default, AutoSave = true, Editable = true, and Type = xlsx.
            SpreadsheetDocument spreadsheetDocument =
                SpreadsheetDocument.Create(documentPath.FullName, SpreadsheetDocumentType.Workbook);

            // Add a WorkbookPart to the document.
            WorkbookPart workbookpart = spreadsheetDocument.AddWorkbookPart();
            workbookpart.Workbook = new Workbook();

            // Add a WorksheetPart to the WorkbookPart.
            WorksheetPart worksheetPart = workbookpart.AddNewPart<WorksheetPart>();

            // Appended to the workbook only after the sheets list is built, but placed before it,
            // since the workbook schema expects fileVersion ahead of sheets.
            FileVersion AppVersion = new FileVersion();
            AppVersion.ApplicationName = "Microsoft Office Excel";

            worksheetPart.Worksheet = new Worksheet();

            SheetData sheetData = new SheetData();

            // The styles part must exist before any StyleIndex is used: header cells point at
            // index 5 and price cells at index 3 of the CellFormats built by CreateStylesheet.
            WorkbookStylesPart stylesheet = workbookpart.AddNewPart<WorkbookStylesPart>();
            stylesheet.Stylesheet = CreateStylesheet();
            stylesheet.Stylesheet.Save();

            // The worksheet was just created empty, so this lookup returns null here and the new
            // Columns element is always the one inserted.
            Columns lstColumns = worksheetPart.Worksheet.GetFirstChild<Columns>();
            Boolean needToInsertColumns = false;

            if (lstColumns == null)
            {
                lstColumns = new Columns();
                needToInsertColumns = true;
            }
            // Widths: A (code) 15, B (product name) 70, C to D (price, quantity) 15 each, E 15.
            lstColumns.Append(new Column() { Min = 1, Max = 1, Width = 15, CustomWidth = true });
            lstColumns.Append(new Column() { Min = 2, Max = 2, Width = 70, CustomWidth = true });
            lstColumns.Append(new Column() { Min = 3, Max = 4, Width = 15, CustomWidth = true });
            lstColumns.Append(new Column() { Min = 5, Max = 5, Width = 15, CustomWidth = true });

            // Columns go in at position 0 because the worksheet schema requires cols before
            // sheetData, which is appended later.
            if (needToInsertColumns)
                worksheetPart.Worksheet.InsertAt(lstColumns, 0);

            // Header row is written without a RowIndex; its cells carry the real references A1 to
            // D1.
            Row header = sheetData.AppendChild(new Row());

            // Header cells use style 5, the white font on the solid fill.
            header.Append(new Cell()
            {
                DataType = CellValues.String,
                CellReference = "A1",
                CellValue = new CellValue("Código"),
                StyleIndex = 5
            });
            header.Append(new Cell()
            {
                DataType = CellValues.String,
                CellReference = "B1",
                CellValue = new CellValue("Descrição do produto"),
                StyleIndex = 5
            });
            header.Append(new Cell()
            {
                DataType = CellValues.String,
                CellReference = "C1",
                CellValue = new CellValue("Valor R$"),
                StyleIndex = 5
            });
            header.Append(new Cell()
            {
                DataType = CellValues.String,
                CellReference = "D1",
                CellValue = new CellValue("Quantidade"),
                StyleIndex = 5
            });

            // sheetData holds one row at this point, the header.
            int lin = sheetData.Count() + 1;
            foreach (var item in pedido.itensPedido)
            {
                Row row = sheetData.AppendChild(new Row());
                // CellReference here holds a field name, not an A1 address; the second pass in
                // OpenReader switches on these exact names to rebuild items.
                row.Append(new Cell() { CellValue = new CellValue(item.codigoProduto.ToString()), DataType = CellValues.Number, CellReference = "codigoProduto" });
                row.Append(new Cell() { CellValue = new CellValue(item.produtoNome), DataType = CellValues.String, CellReference = "produtoNome" });
                // ToString follows the device culture, so a comma decimal becomes a dot for the
                // numeric cell; e.g. 12,5 is stored as 12.5. Style 3 shows it as #,##0.00.
                var cellValor = new Cell() { CellValue = new CellValue(item.valorUnitario.ToString().Replace(",", ".")), DataType = CellValues.Number, CellReference = "valorUnitario", StyleIndex = 3 };
                row.Append(cellValor);
                row.Append(new Cell() { CellValue = new CellValue(item.quantidade.ToString()), DataType = CellValues.Number, CellReference = "quantidade" });
            }

            // Appended after the Columns insert so cols precede sheetData as the schema demands.
            worksheetPart.Worksheet.Append(sheetData);
            worksheetPart.Worksheet.Save();

            Sheets sheets = new Sheets();

            // Encodes the order as V1&ERP&code&customer&store, e.g. V1&0&37&12&3; OpenReader
            // splits this name back on the ampersand.
            Sheet sheet = new Sheet()
            {
                Name = $"V1&{pedido.codigoPedidoErp}&{pedido.codigo}&{pedido.codigoCliente}&{pedido.codigoLoja}",
                SheetId = 1,
                Id = workbookpart.GetIdOfPart(worksheetPart)
            };

            sheets.Append(sheet);

            // Append a new worksheet and associate it with the workbook.

            workbookpart.Workbook.Append(AppVersion);
            // Save writes the workbook XML, Close flushes the package to disk before the path is
            // handed back.
            workbookpart.Workbook.Append(sheets);
            spreadsheetDocument.WorkbookPart.Workbook.Save();

            spreadsheetDocument.Close();

            return documentPath.FullName;
        }

        /// <summary>
        /// Abres arquivo excel selecionado no app
        /// retornando um pedido montado com o que esta na planilha
        /// </summary>
        public static Pedido OpenReader(Context context, Android.Net.Uri uri)
        {
            // Same API level 19 gate as CreatFile: toast first, then the exception to the caller.
            if ((int)Build.VERSION.SdkInt < 19)
            {
                ToastAlert.Infor(context, "Versão do seu smartphone não suportada.");
                throw new Exception("Versão do seu smartphone não suportada.");
            }

            // The Uri stream is copied to a local file first because the document is then opened
            // by path.
            var path = GetFileExcel(context, uri);

            Pedido pedido = new Pedido();

            List<ItensPedido> itensPedido = new List<ItensPedido>();
            ItensPedido item = null;

            var fileInfo = new FileInfo(path);

            using (SpreadsheetDocument spreadsheetDocument
                = SpreadsheetDocument.Open(fileInfo.FullName, false))
            {
                //Get the first worksheet part
                WorkbookPart workbookPart = spreadsheetDocument.WorkbookPart;
                WorksheetPart worksheetPart = workbookPart.WorksheetParts.First();
                Worksheet worksheet = worksheetPart.Worksheet;

                // Only the first sheet is read; its name carries the order header fields.
                Sheet theSheet = workbookPart.Workbook.Descendants<Sheet>().FirstOrDefault();

                System.Console.WriteLine(theSheet.Name);



                // Names with an ampersand use the format from CreatFile; other names are trimmed
                // and split on double spaces instead.
                List<string> ret = new List<string>();
                if (theSheet.Name.ToString().Contains("&"))
                    ret = theSheet.Name.ToString().Split("&").ToList();
                else
                    ret = theSheet.Name.ToString().Trim().Split("  ").ToList();

                // Position decides the field: e.g. V1&105&37&12&3 gives ERP 105, code 37, customer
                // 12, store 3. The first part is only logged, extra parts are ignored and missing
                // ones leave the defaults.
                for (int i = 0; i < ret.Count; i++)
                {
                    switch (i)
                    {
                        case 0:
                            Console.WriteLine(ret[i]);
                            break;
                        case 1:
                            pedido.codigoPedidoErp = Converters.ToInt32(ret[i]);
                            break;
                        case 2:
                            pedido.codigo = Converters.ToInt32(ret[i]);
                            break;
                        case 3:
                            pedido.codigoCliente = Converters.ToInt32(ret[i]);
                            break;
                        case 4:
                            pedido.codigoLoja = Converters.ToInt32(ret[i]);
                            break;
                    }
                }

                // Positional pass. First throws when the package has no shared string table, as
                // with files made by CreatFile; the catch then skips straight to the second pass.
                // Items added before any later failure stay in the list.
                try
                {
                    SharedStringTablePart shareStringPart = workbookPart.GetPartsOfType<SharedStringTablePart>().First();
                    SharedStringTable shareStringTable = shareStringPart.SharedStringTable;

                    var cells = worksheet.Descendants<Cell>();
                    var rows = worksheet.Descendants<Row>();

                    System.Console.WriteLine("Row count = {0}", rows.LongCount());
                    System.Console.WriteLine("Cell count = {0}", cells.LongCount());
                    foreach (var row in rows)
                    {
                        List<Cell> cellsRows = row.Elements<Cell>().ToList();
                        // Rows with fewer than four cells cannot supply column D and are skipped.
                        if (cellsRows.Count < 4)
                            continue;

                        // A header row is detected only when its first cell is a shared string
                        // reading Código or Codigo in any letter case.
                        if (cellsRows[0].DataType != null && cellsRows[0].DataType == CellValues.SharedString)
                        {
                            var valor = int.Parse(cellsRows[0].CellValue.Text);
                            if (shareStringTable.ChildElements[valor].InnerText.ToUpper().Equals("CÓDIGO") ||
                                shareStringTable.ChildElements[valor].InnerText.ToUpper().Equals("CODIGO"))
                                continue;
                        }

                        item = new ItensPedido();
                        // Columns are read by position: A product code, B name, D quantity; column
                        // C, the price, is not read back.
                        item.codigoProduto = Converters.ToInt32(Converters.ToDouble(retornCell(cellsRows[0], shareStringTable)));
                        item.produtoNome = retornCell(cellsRows[1], shareStringTable);
                        item.quantidade = Converters.ToDouble(retornCell(cellsRows[3], shareStringTable));
                        itensPedido.Add(item);

                        // Retrieve every cell in the row.
                        foreach (Cell cell in row.Elements<Cell>())
                        {
                            // Check for shared string.
                            if (cell.DataType != null && cell.DataType == CellValues.SharedString)
                            {
                                // Parse the index and retrieve the string.
                                int ssid = int.Parse(cell.CellValue.Text);
                                string str = shareStringTable.ChildElements[ssid].InnerText;
                                System.Console.WriteLine("Shared string {0}: {1}", ssid, str);
                            }
                            else if (cell.CellValue != null)
                                System.Console.WriteLine("Cell contents: {0} : {1}", cell.CellValue.Text, cell.CellReference);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }

                // Get the row.
                SheetData rowSheet = worksheetPart.Worksheet.Elements<SheetData>().First();

                // Retrieve every cell.
                foreach (Row rows in rowSheet.Elements<Row>())
                {
                    // Cells with no value are skipped entirely, including their logging.
                    foreach (Cell cell in rows.Elements<Cell>())
                    {
                        if (cell.CellValue != null)
                        {
                            switch (cell.CellReference.ToString())
                            {
                                // These header cells, when present, override the values taken from
                                // the sheet name; the customer and CNPJ/CPF texts have their label
                                // prefixes removed before use.
                                case "pedidoCodigo":
                                    pedido.codigo = System.Convert.ToInt32(cell.CellValue.Text);
                                    break;
                                case "codigoPedidoErp":
                                    pedido.codigoPedidoErp = System.Convert.ToInt32(cell.CellValue.Text);
                                    break;
                                case "codigoCliente":
                                    pedido.codigoCliente = System.Convert.ToInt32(cell.CellValue.Text.Replace("Código:", ""));
                                    break;
                                case "clienteCnpjCpf":
                                    pedido.cnpjCpf = cell.CellValue.Text.Replace("Cnpj/Cpf:", "");
                                    break;
                                // Item rebuild depends on cell order: codigoProduto starts a new
                                // item, produtoNome fills it, and quantidade adds it to the list,
                                // so a row must hold them in that order.
                                case "codigoProduto":
                                    item = new ItensPedido();
                                    item.codigoProduto = System.Convert.ToInt32(cell.CellValue.Text);
                                    break;
                                case "produtoNome":
                                    item.produtoNome = cell.CellValue.Text;
                                    break;
                                case "quantidade":
                                    item.quantidade = Converters.ToDouble(cell.CellValue.Text);
                                    itensPedido.Add(item);
                                    break;
                            }
                            System.Console.WriteLine(cell.CellReference.ToString());
                            System.Console.WriteLine(cell.CellValue.Text);
                        }
                    }
                }
                spreadsheetDocument.Close();
            }

            // Items get sequence numbers 1, 2, 3 and so on in list order, covering items from both
            // passes; e.g. three items get 1, 2 and 3.
            int cod = 1;
            itensPedido.ForEach(r => r.item = cod++);
            pedido.itensPedido = itensPedido;

            return pedido;
        }

        /// <summary>
        /// Returns the cell text, resolving it through the shared string table when the cell is a
        /// shared string.
        /// </summary>
        private static String retornCell(Cell cell, SharedStringTable sst)
        {
            try
            {
                // Non-shared cells, including the numeric cells CreatFile writes, return their raw
                // text.
                if (cell.DataType == null || cell.DataType.Value != CellValues.SharedString)
                    return cell.CellValue.Text;

                var valor = int.Parse(cell.CellValue.Text);
                return sst.ChildElements[valor].InnerText;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return cell.CellValue.Text;
            }
        }

        /// <summary>
        /// Abre o arquivo originalmente salvo
        /// e faz uma copia para pasta interna do PDV para auxiliar
        /// a abertura no sistema
        /// </summary>
        private static string GetFileExcel(Context context, Android.Net.Uri uri)
        {
            try
            {
                // Opens the picked document's content stream before the local copy is made.
                Stream stream = context.ContentResolver.OpenInputStream(uri);
                string path = new Java.IO.File(context.GetExternalFilesDir(null).AbsolutePath, "Sellevo/PdvErpMobile/").ToString();

                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);

                // Column 0 of the first cursor row supplies the name; Path.GetFileName drops any
                // directory part and .xlsx is always appended, so a value already ending in .xlsx
                // ends in .xlsx.xlsx.
                ICursor cursor = context.ContentResolver.Query(uri, null, null, null, null);
                cursor.MoveToFirst();
                string filename = $"{Path.GetFileName(cursor.GetString(0))}.xlsx";

                System.Console.WriteLine(filename);
                cursor.Close();

                FileInfo documentPath = new FileInfo(Path.Combine(path, filename));
                // Any earlier copy with the same name is removed so the new copy replaces it.
                if (documentPath.Exists)
                    documentPath.Delete();

                FileStream fs = new FileStream(documentPath.FullName, FileMode.Create, FileAccess.Write);

                // Disposing the FileStream flushes the copy to disk before the path is returned
                // and opened by OpenReader.
                stream.CopyTo(fs);
                fs.Dispose();

                documentPath = new FileInfo(Path.Combine(path, filename));

                return documentPath.FullName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Aplica cor e border as celulas
        /// </summary>
        private static Stylesheet CreateStylesheet()
        {
            // Builds the stylesheet whose CellFormats indices CreatFile uses: 0 default, 1
            // date-time, 2 four decimals, 3 two decimals, 4 text, 5 header fill, 6 two decimals on
            // the fill, 7 General on the fill.
            Stylesheet ss = new Stylesheet();

            Fonts fts = new Fonts();

            Font ft = new Font();
            FontName ftn = new FontName();
            ftn.Val = "Calibri";
            FontSize ftsz = new FontSize();
            ftsz.Val = 11;
            ft.FontName = ftn;
            ft.FontSize = ftsz;
            fts.Append(ft);
            // Fonts, fills and borders each hold a first entry that the default formats reference
            // as id 0.
            fts.Count = (UInt32Value)(uint)fts.ChildElements.Count;

            Fills fills = new Fills();
            Fill fill;
            PatternFill patternFill;
            fill = new Fill();
            patternFill = new PatternFill();
            patternFill.PatternType = PatternValues.None;
            fill.PatternFill = patternFill;
            fills.Append(fill);
            fill = new Fill();
            patternFill = new PatternFill();
            // Gray125 is the second fill, after None; the white-on-color fill is appended later as
            // id 2.
            patternFill.PatternType = PatternValues.Gray125;
            fill.PatternFill = patternFill;
            fills.Append(fill);
            fills.Count = (UInt32Value)(uint)fills.ChildElements.Count;

            Borders borders = new Borders();
            Border border;
            LeftBorder lb;
            RightBorder rb;
            TopBorder tb;
            BottomBorder bb;
            DiagonalBorder db;
            border = new Border();
            lb = new LeftBorder();
            rb = new RightBorder();
            tb = new TopBorder();
            bb = new BottomBorder();
            db = new DiagonalBorder();
            border.LeftBorder = lb;
            border.RightBorder = rb;
            border.TopBorder = tb;
            border.BottomBorder = bb;
            border.DiagonalBorder = db;
            borders.Append(border);
            borders.Count = (UInt32Value)(uint)borders.ChildElements.Count;

            CellStyleFormats csfs = new CellStyleFormats();
            CellFormat cf = new CellFormat();
            cf.NumberFormatId = 0;
            cf.FontId = 0;
            cf.FillId = 0;
            cf.BorderId = 0;
            csfs.Append(cf);
            csfs.Count = (UInt32Value)(uint)csfs.ChildElements.Count;

            // Custom number format ids start at 164 because the lower ids are the spreadsheet's
            // built-in formats; here 164 to 169 are assigned in order.
            uint iExcelIndex = 164;
            NumberingFormats nfs = new NumberingFormats();
            CellFormats cfs = new CellFormats();

            cf = new CellFormat();
            cf.NumberFormatId = 0;
            cf.FontId = 0;
            cf.FillId = 0;
            cf.BorderId = 0;
            cf.FormatId = 0;
            cfs.Append(cf);

            NumberingFormat nf;
            nf = new NumberingFormat();
            nf.NumberFormatId = iExcelIndex++;
            nf.FormatCode = "dd/mm/yyyy hh:mm:ss";
            nfs.Append(nf);
            cf = new CellFormat();
            cf.NumberFormatId = nf.NumberFormatId;
            cf.FontId = 0;
            cf.FillId = 0;
            cf.BorderId = 0;
            cf.FormatId = 0;
            cf.ApplyNumberFormat = true;
            cfs.Append(cf);

            nf = new NumberingFormat();
            nf.NumberFormatId = iExcelIndex++;
            nf.FormatCode = "#,##0.0000";
            nfs.Append(nf);
            cf = new CellFormat();
            cf.NumberFormatId = nf.NumberFormatId;
            cf.FontId = 0;
            cf.FillId = 0;
            cf.BorderId = 0;
            cf.FormatId = 0;
            cf.ApplyNumberFormat = true;
            cfs.Append(cf);

            nf = new NumberingFormat();
            nf.NumberFormatId = iExcelIndex++;
            nf.FormatCode = "#,##0.00";
            nfs.Append(nf);
            cf = new CellFormat();
            cf.NumberFormatId = nf.NumberFormatId;
            cf.FontId = 0;
            cf.FillId = 0;
            cf.BorderId = 0;
            cf.FormatId = 0;
            cf.ApplyNumberFormat = true;
            cfs.Append(cf);

            nf = new NumberingFormat();
            nf.NumberFormatId = iExcelIndex++;
            nf.FormatCode = "@";
            nfs.Append(nf);
            cf = new CellFormat();
            cf.NumberFormatId = nf.NumberFormatId;
            cf.FontId = 0;
            cf.FillId = 0;
            cf.BorderId = 0;
            cf.FormatId = 0;
            cf.ApplyNumberFormat = true;
            cfs.Append(cf);

            // cf is the text format at this point, so FontId is 0 and the Calibri 11 font is
            // copied and turned white.
            Font ft1 = fts.ElementAt((int)cf.FontId.Value).CloneNode(true) as Font;
            ft1.Color = new Color() { Rgb = "ffffff" };
            fts.Append(ft1);

            Fill fill1 = new Fill();
            PatternFill patternfill = new PatternFill() { PatternType = PatternValues.Solid };
            patternfill.Append(new ForegroundColor() { Rgb = "075b4a" });
            patternfill.Append(new BackgroundColor() { Indexed = 64 });
            fill1.Append(patternfill);
            fills.Append(fill1);
            cf = new CellFormat();
            cf.NumberFormatId = 0;
            // fts.Count and fills.Count were set before the new font and fill were appended, so
            // they still read 1 and 2, exactly the indices of those new entries.
            cf.FontId = fts.Count;
            cf.FillId = fills.Count;
            cf.ApplyFill = true;
            cf.BorderId = 0;
            cf.FormatId = 0;
            cfs.Append(cf);

            nf = new NumberingFormat();
            nf.NumberFormatId = iExcelIndex++;
            nf.FormatCode = "#,##0.00";
            nfs.Append(nf);
            cf = new CellFormat();
            cf.NumberFormatId = nf.NumberFormatId;
            cf.FontId = fts.Count;
            cf.FillId = fills.Count;
            cf.BorderId = 0;
            cf.FormatId = 0;
            cf.ApplyNumberFormat = true;
            cfs.Append(cf);

            nf = new NumberingFormat();
            nf.NumberFormatId = iExcelIndex++;
            nf.FormatCode = "General";
            nfs.Append(nf);
            cf = new CellFormat();
            cf.NumberFormatId = nf.NumberFormatId;
            cf.FontId = fts.Count;
            cf.FillId = fills.Count;
            cf.BorderId = 0;
            cf.FormatId = 0;
            cf.ApplyNumberFormat = true;
            cfs.Append(cf);

            // Counts for number formats and cell formats are set once all entries exist, giving 6
            // and 8.
            nfs.Count = (UInt32Value)(uint)nfs.ChildElements.Count;
            cfs.Count = (UInt32Value)(uint)cfs.ChildElements.Count;

            // Parts are appended in the order the stylesheet schema requires: numFmts, fonts,
            // fills, borders, cellStyleXfs, cellXfs, then cellStyles, dxfs and tableStyles.
            ss.Append(nfs);
            ss.Append(fts);
            ss.Append(fills);
            ss.Append(borders);
            ss.Append(csfs);
            ss.Append(cfs);

            CellStyles css = new CellStyles();
            // The Normal style ties the built-in style id 0 to the single cell style format at
            // index 0.
            CellStyle cs = new CellStyle();
            cs.Name = "Normal";
            cs.FormatId = 0;
            cs.BuiltinId = 0;
            css.Append(cs);
            css.Count = (UInt32Value)(uint)css.ChildElements.Count;
            ss.Append(css);

            DifferentialFormats dfs = new DifferentialFormats();
            dfs.Count = 0;
            ss.Append(dfs);

            TableStyles tss = new TableStyles();
            tss.Count = 0;
            tss.DefaultTableStyle = "TableStyleMedium9";
            tss.DefaultPivotStyle = "PivotStyleLight16";
            ss.Append(tss);

            return ss;
        }
    }
}
