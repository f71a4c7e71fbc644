namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Holds ten strength ratios, all of which start at 0.
    /// </summary>
    public class QuadrantStrengthsRatioVo
    {
        /// <summary>
        /// Index into Q for each ninth of the pitch; Q[0] is unused.
        /// </summary>
        public enum PitchQuadrant { FrontRight = 1, FrontCenter, FrontLeft, MidRight, MidCenter, MidLeft, BackRight, BackCenter, BackLeft }

        public float[] Q = new float[10];

        public QuadrantStrengthsRatioVo()
        {
            Q[0] = 0;
        }
    }
}
