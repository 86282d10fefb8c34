namespace SolveRex
{
    /// <summary>
    /// Logic for NumericKeypadHex.xaml
    /// </summary>
    public partial class NumericKeypadHex : NumericKeypadBase
    {
        public NumericKeypadHex()
        {
            // Loads the hex layout; the base class handles its keys A-F in InputDigit.
            InitializeComponent();
        }
    }
}
