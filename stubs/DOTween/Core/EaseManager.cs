// Stand-in for DOTween's DG.Tweening.Core.Easing: the ease curves, from their textbook formulas.
using System;

namespace DG.Tweening.Core.Easing
{
    internal static class EaseManager
    {
        internal const float DefaultOvershoot = 1.70158f;

        /// <summary>Eased progress for normalized time t in [0, 1].</summary>
        internal static float Evaluate(Ease ease, float t, float overshoot)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            double x = t;
            switch (ease)
            {
                case Ease.OutSine:
                    return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine:
                    return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case Ease.OutQuad:
                    return (float)(1 - (1 - x) * (1 - x));
                case Ease.InOutQuad:
                    return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(-2 * x + 2, 2) / 2);
                case Ease.OutCubic:
                    return (float)(1 - Math.Pow(1 - x, 3));
                case Ease.OutBack:
                    {
                        double s = overshoot;
                        double u = x - 1;
                        return (float)(1 + (s + 1) * u * u * u + s * u * u);
                    }
                case Ease.OutElastic:
                    {
                        // Period 0.3 of the unit time; the overshoot argument is not used here.
                        const double period = 0.3;
                        return (float)(Math.Pow(2, -10 * x) * Math.Sin((x - period / 4) * (2 * Math.PI) / period) + 1);
                    }
                // In this stub, any ease not listed above is linear. DOTween gives each ease its
                // own curve.
                default:
                    return t;
            }
        }
    }
}
