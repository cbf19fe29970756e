/*
 * Scalar de Casteljau evaluation that FillArray samples into points whose x is the parameter t in
 * 0..1 and whose y is the curve value.
 */
using mat_290_framework;

namespace mat_290_framework
{
    class DeCasteljau_0
    {
        double AtTime(int d, float t, double[] value)
        {
            // The array is cloned so the interpolation passes don't overwrite the caller's
            // coefficients.
            double[] _value = (double[])value.Clone();
            for (int i = d; i > 0; --i)
            {
                for (int j = 0; j < i; ++j)
                {
                    _value[j] = (_value[j] * (1 - t)) + (_value[j + 1] * t);
                }
            }
            return _value[0];
        }

        public void FillArray(Point2D[] result, double[] value, int degree)
        {
            int last = result.Length - 1;
            for (int i = 0; i < result.Length; i++)
            {
                result[i].x = (float)i / last;
                result[i].y = (float)AtTime(degree, result[i].x, value);
            }
        }
    }
}
