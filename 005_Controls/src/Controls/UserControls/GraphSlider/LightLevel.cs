/*
 * Pairs an integer count with a double quantity; data only.
 */
namespace Controls.UserControls.GraphSlider
{
    public class LightLevel
    {
        public int Count { get; set; }
        public double Quantity { get; set; }
    }
}
