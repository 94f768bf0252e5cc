// Stand-in for the iText 7 PDF library (iText.Kernel, iText.Layout, iText.IO): only the members the app calls.
// The document keeps its paragraphs, tables and images and draws them on Close with PdfSharpCore.
using System.Collections.Generic;
using System.IO;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace iText.IO.Font.Constants
{
    public static class StandardFonts
    {
        public const string HELVETICA = "Helvetica";
        public const string HELVETICA_BOLD = "Helvetica-Bold";
    }
}

namespace iText.IO.Image
{
    public class ImageData
    {
        internal byte[] Bytes;
    }

    public static class ImageDataFactory
    {
        public static ImageData Create(byte[] bytes) { return new ImageData { Bytes = bytes }; }
    }
}

namespace iText.Kernel.Colors
{
    public class Color
    {
        internal XColor Cor;
    }

    public static class ColorConstants
    {
        public static readonly Color LIGHT_GRAY = new Color { Cor = XColors.LightGray };
    }
}

namespace iText.Kernel.Font
{
    public class PdfFont
    {
        internal bool Negrito;
    }

    public static class PdfFontFactory
    {
        /// <summary>
        /// Only whether the name ends in -Bold is kept, and the text is later drawn in one fixed
        /// face, not in the standard font iText loads by this name.
        /// </summary>
        public static PdfFont CreateFont(string nome) { return new PdfFont { Negrito = nome.EndsWith("-Bold") }; }
    }
}

namespace iText.Kernel.Pdf
{
    public class PdfWriter
    {
        internal readonly string Caminho;
        public PdfWriter(FileInfo arquivo) { Caminho = arquivo.FullName; }
    }

    public class PdfDocument
    {
        internal readonly PdfWriter Writer;
        public PdfDocument(PdfWriter writer) { Writer = writer; }
    }
}

namespace iText.Layout.Properties
{
    public enum TextAlignment { LEFT, CENTER, RIGHT, JUSTIFIED }

    public class UnitValue
    {
        internal float Percentual;
        public static UnitValue CreatePercentValue(float valor) { return new UnitValue { Percentual = valor }; }
    }
}

namespace iText.Layout
{
    using iText.Kernel.Colors;
    using iText.Kernel.Font;
    using iText.Layout.Element;
    using iText.Layout.Properties;

    /// <summary>Font, background and alignment, as iText's property containers carry them.</summary>
    public abstract class ElementPropertyContainer<T> where T : ElementPropertyContainer<T>
    {
        internal PdfFont Fonte;
        internal Color Fundo;
        internal TextAlignment? Alinhamento;

        public T SetFont(PdfFont fonte) { Fonte = fonte; return (T)this; }
        public T SetBackgroundColor(Color cor) { Fundo = cor; return (T)this; }
        public T SetTextAlignment(TextAlignment alinhamento) { Alinhamento = alinhamento; return (T)this; }

        public T AddStyle(Style estilo)
        {
            Fonte = estilo.Fonte ?? Fonte;
            Fundo = estilo.Fundo ?? Fundo;
            Alinhamento = estilo.Alinhamento ?? Alinhamento;
            return (T)this;
        }
    }

    public class Style : ElementPropertyContainer<Style> { }

    /// <summary>Lays the elements out top to bottom on A4 pages and saves the file on Close.</summary>
    public class Document
    {
        const double Margem = 36;
        readonly iText.Kernel.Pdf.PdfDocument documento;
        readonly List<object> elementos = new List<object>();

        public Document(iText.Kernel.Pdf.PdfDocument documento) { this.documento = documento; }

        public Document Add(IBlockElement elemento) { elementos.Add(elemento); return this; }
        public Document Add(Image imagem) { elementos.Add(imagem); return this; }

        public void Close()
        {
            var pdf = new PdfSharpCore.Pdf.PdfDocument();
            pdf.Options.CompressContentStreams = false;
            var pagina = pdf.AddPage();
            var g = XGraphics.FromPdfPage(pagina);
            double y = Margem, largura = pagina.Width.Point - 2 * Margem;
            void NovaPagina() { g.Dispose(); pagina = pdf.AddPage(); g = XGraphics.FromPdfPage(pagina); y = Margem; }

            foreach (var e in elementos)
            {
                if (e is Paragraph p)
                {
                    // Each paragraph takes one 16-point line and its text is not wrapped, unlike
                    // iText, which wraps a paragraph over as many lines as its width needs.
                    if (y + 16 > pagina.Height.Point - Margem) NovaPagina();
                    Texto(g, p, p.Texto, Margem, y, largura, 16);
                    y += 16;
                }
                else if (e is Table t)
                {
                    double coluna = largura * t.Largura / 100 / t.Colunas;
                    var linhas = new List<List<Cell>>();
                    for (int i = 0; i < t.Celulas.Count; i += t.Colunas) linhas.Add(t.Celulas.GetRange(i, System.Math.Min(t.Colunas, t.Celulas.Count - i)));
                    foreach (var linha in linhas)
                    {
                        // Rows have a fixed height of 18 points and cell text is not wrapped,
                        // while iText makes each row as tall as its tallest cell.
                        if (y + 18 > pagina.Height.Point - Margem) NovaPagina();
                        for (int c = 0; c < linha.Count; c++)
                        {
                            var cel = linha[c];
                            var caixa = new XRect(Margem + c * coluna, y, coluna, 18);
                            if (cel.Fundo != null) g.DrawRectangle(new XSolidBrush(cel.Fundo.Cor), caixa);
                            g.DrawRectangle(XPens.Black, caixa);
                            var par = cel.Paragrafos.Count > 0 ? cel.Paragrafos[0] : null;
                            var texto = string.Join(" ", cel.Paragrafos.ConvertAll(x => x.Texto));
                            Texto(g, par ?? (object)cel, texto, caixa.X + 2, y, coluna - 4, 18, cel);
                        }
                        y += 18;
                    }
                    y += 4;
                }
                else if (e is Image img)
                {
                    var x = XImage.FromStream(() => new MemoryStream(img.Dados.Bytes));
                    double topo = img.Fixa ? pagina.Height.Point - img.Y - x.PointHeight : y;
                    // An image that is not fixed is drawn at y even when it runs past the page
                    // bottom, unlike iText's layout, which moves it to the next page.
                    g.DrawImage(x, img.Fixa ? img.X : Margem, topo);
                    if (!img.Fixa) y += x.PointHeight;
                }
            }
            g.Dispose();
            pdf.Save(documento.Writer.Caminho);
        }

        /// <summary>Writes text with the element's own font and alignment, or the cell's where the element has none.</summary>
        static void Texto(XGraphics g, object elemento, string texto, double x, double y, double largura, double altura, Cell celula = null)
        {
            dynamic el = elemento;
            PdfFont fonte = el.Fonte ?? celula?.Fonte;
            TextAlignment? alinhamento = el.Alinhamento ?? celula?.Alinhamento;
            var f = new XFont("DejaVu Sans", 9, fonte != null && fonte.Negrito ? XFontStyle.Bold : XFontStyle.Regular, new XPdfFontOptions(PdfFontEncoding.WinAnsi));
            // JUSTIFIED falls to left alignment here, while iText spreads justified lines to the
            // full width.
            var formato = alinhamento == TextAlignment.RIGHT ? XStringFormats.CenterRight : alinhamento == TextAlignment.CENTER ? XStringFormats.Center : XStringFormats.CenterLeft;
            g.DrawString(texto ?? string.Empty, f, XBrushes.Black, new XRect(x, y, largura, altura), formato);
        }
    }
}

namespace iText.Layout.Borders
{
    public abstract class Border { }
}

namespace iText.Layout.Element
{
    using iText.IO.Image;
    using iText.Layout.Properties;

    public interface IBlockElement { }

    public class Paragraph : ElementPropertyContainer<Paragraph>, IBlockElement
    {
        internal readonly string Texto;
        public Paragraph(string texto) { Texto = texto; }
    }

    public class Cell : ElementPropertyContainer<Cell>, IBlockElement
    {
        internal readonly List<Paragraph> Paragrafos = new List<Paragraph>();
        public Cell Add(Paragraph paragrafo) { Paragrafos.Add(paragrafo); return this; }
    }

    public class Table : ElementPropertyContainer<Table>, IBlockElement
    {
        internal readonly int Colunas;
        internal float Largura = 100;
        internal readonly List<Cell> Celulas = new List<Cell>();
        public Table(int colunas) { Colunas = colunas; }
        public Table SetWidth(UnitValue largura) { Largura = largura.Percentual; return this; }
        /// <summary>
        /// Header cells are appended as plain cells in order, unlike iText, which keeps them apart
        /// as the table's header.
        /// </summary>
        public Table AddHeaderCell(Cell celula) { Celulas.Add(celula); return this; }
        public Table AddCell(Cell celula) { Celulas.Add(celula); return this; }
    }

    public class Image
    {
        internal readonly ImageData Dados;
        internal bool Fixa;
        internal float X, Y;
        public Image(ImageData dados) { Dados = dados; }
        public Image SetFixedPosition(float x, float y) { Fixa = true; X = x; Y = y; return this; }
    }
}
