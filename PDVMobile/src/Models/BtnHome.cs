namespace PDVMobile.Models
{
    /// <summary>
    /// A button of the home grid or a line of a colour legend.
    /// </summary>
    public class BtnHome
    {
        public string nome { get; set; }
        public int icone { get; set; }
        /// <summary>The menu id the button opens.</summary>
        public int idItem { get; set; }
        public int color { get; set; }
        public string colorHex { get; set; }
    }
}
