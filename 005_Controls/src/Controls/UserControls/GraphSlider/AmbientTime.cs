/*
 * Pairs an integer number with an integer value; data only.
 */
namespace Controls.UserControls.GraphSlider
{
    public class AmbientTime
    {
        public int No { get; set; }
        public int Value { get; set; }
    }
}
