/*
 * Builds and evaluates a natural cubic interpolating spline through k values at t = 0..k-1. It
 * uses a truncated power basis: 1, t, t², t³, plus (t - n)³ for t past each interior knot n =
 * 1..k-2. CalculateCoefficients inverts the shared system matrix once per k. Interpolate
 * multiplies that inverse by the data, so it must follow a CalculateCoefficients call with the
 * same k.
 */
using System;

namespace mat_290_framework
{
    class Spline
    {
        /// <summary>
        /// Static, so every instance shares it; it depends only on k.
        /// </summary>
        private static Matrix systemMatrix;

        private Matrix coefficient;

        private static double TermSpline(int number, double t)
        {
            if (number <= 3)
            {
                return Math.Pow(t, number);
            }
            else
            {
                int n = number - 3;
                double temp = t - n;
                if (temp <= 0)
                    return 0;
                return Math.Pow(temp, 3);
            }
        }

        private static double TermSplineSecondDerivative(int number, double t)
        {
            if (number < 2)
            {
                return 0;
            }
            else if(number == 2)
            {
                return 2;
            }
            if (number == 3)
            {
                return 6*t;
            }
            else
            {
                int n = number - 3;
                double temp = t - n;
                if (temp <= 0)
                    return 0;
                return 6*temp;
            }
        }

        public static void CalculateCoefficients(int k)
        {
            if (k <= 1)
            {
                return;
            }
            int columns = 2 + k;
            double[,] system = new double[columns, columns];
            int i = 0;
            for (i = 0; i < k; ++i)
            {
                for (int j = 0; j < columns; ++j)
                {
                    system[i, j] = TermSpline(j, i);
                }
            }
            // The two extra rows force a zero second derivative at both ends. For k = 3 they are
            // [0,0,2,0,0] at t = 0 and [0,0,2,12,6] at t = 2.
            for (int j = 0; j < columns; ++j)
            {
                system[i, j] = TermSplineSecondDerivative(j, 0);
            }
            ++i;
            double t = k - 1;
            for (int j = 0; j < columns; ++j)
            {
                system[i, j] = TermSplineSecondDerivative(j, t);
            }
            systemMatrix = new Matrix(system);

            systemMatrix = Matrix.Inverse(systemMatrix);
        }

        public void Interpolate(double[] b)
        {
            // A single value becomes a constant spline without using systemMatrix, which
            // CalculateCoefficients does not build for k <= 1.
            if(b.Length == 1)
            {
                coefficient = new Matrix(b);
                return;
            }
            Matrix temp = new Matrix(b);
            // The two zeros are the right-hand sides of the two second-derivative rows, giving k +
            // 2 entries.
            temp.Push(0);
            temp.Push(0);
            coefficient = systemMatrix * temp;
        }

        public float AtTime(float _t)
        {
            // Entry 0 is the constant term, so the sum starts from it and adds each further basis
            // term.
            double sum = coefficient[0, 0];
            for(int i = 1, j=coefficient.Rows; i<j; ++i)
            {
                sum += TermSpline(i, _t) * coefficient[i, 0];
            }
            return (float)sum;
        }
    
    }
}
