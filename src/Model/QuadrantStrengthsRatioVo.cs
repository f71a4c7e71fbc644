namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Holds ten strength ratios, all of which start at 0.
    /// </summary>
    public class QuadrantStrengthsRatioVo
    {
        public float[] Q = new float[10];

        public QuadrantStrengthsRatioVo()
        {
            Q[0] = 0;
        }
    }
}
