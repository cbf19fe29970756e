/*
 * A dense matrix of doubles stored as a list of row lists, with constructors, multiplication, and
 * inversion by Gauss-Jordan elimination with partial pivoting. Inverse drives the row helpers: it
 * picks a pivot row, swaps, normalises and eliminates in the input matrix. It applies the same row
 * operations to an identity matrix, which becomes the inverse. Rows are shared list objects, so
 * the row indexer, Push and InterchangeRow move or expose references rather than copies.
 */
using System;
using System.Collections.Generic;

namespace mat_290_framework
{
    class Matrix
    {
        private List<List<double>> elements;

        public int Rows => elements.Count;
        /// <summary>
        /// This is taken from the first row, so all rows are assumed to have equal length, and an
        /// empty matrix throws here.
        /// </summary>
        public int Columns => elements[0].Count;

        #region Constructors
        public Matrix()
        {

        }

        public Matrix(int r, int c)
        {
            elements = new List<List<double>>(r);
            for (int i = 0; i < r; i++)
            {
                List<double> row = new List<double>(c);
                for (int j = 0; j < c; j++)
                {
                    row.Add(0);
                }
                elements.Add(row);
            }
        }

        /// <summary>
        /// Builds a column vector with one row per entry, each row holding a single value.
        /// </summary>
        public Matrix(double[] l)
        {
            int length = l.GetLength(0);
            elements = new List<List<double>>(length);
            for (int i = 0; i < length; i++)
            {
                elements.Add(new List<double>(1));
                elements[i].Add(l[i]);
            }
        }

        public Matrix(double[][] m)
        {
            int rows = m.GetLength(0);
            elements = new List<List<double>>(rows);
            for (int i = 0; i < rows; i++)
            {
                elements.Add(new List<double>(m[i]));
            }
        }

        public Matrix(double[,] m)
        {
            int rows = m.GetLength(0);
            elements = new List<List<double>>(rows);
            int columns = m.GetLength(1);
            for (int i = 0; i < rows; i++)
            {
                List<double> row = new List<double>(columns);
                for (int j = 0; j < columns; j++)
                {
                    row.Add(m[i, j]);
                }
                elements.Add(row);
            }
        }
        #endregion

        #region Static Methods
        public static Matrix Identity(int s)
        {
            Matrix result = new Matrix(s, s);

            for (int i = 0; i < s; i++)
            {
                result[i][i] = 1;
            }

            return result;
        }

        public static void InterchangeRow(Matrix m, int a, int b)
        {
            // Swaps row references only; no elements are copied.
            List<double> mem = m[a];
            m[a] = m[b];
            m[b] = mem;
        }

        public static void DivideRow(Matrix m, int a, double v)
        {
            List<double> row = m[a];
            int col = m.Columns;
            for (int i = 0; i < col; i++)
            {
                row[i] /= v;
            }
        }

        public static void SubstractRow(Matrix m, int a, int b, double factor)
        {
            List<double> rowA = m[a];
            List<double> rowB = m[b];
            int col = m.Columns;
            for (int i = 0; i < col; i++)
            {
                rowA[i] -= factor * rowB[i];
            }
        }

        /// <summary>
        /// Subtracts row b, scaled by row a's entry in column, from row a, so that entry becomes
        /// zero once row b's pivot is 1. Columns left of column are skipped because both rows are
        /// already zero there in Gauss-Jordan order. Returns the factor so the same operation can
        /// be replayed on the companion matrix.
        /// </summary>
        private static double Nullify(Matrix m, int a, int b, int column)
        {
            List<double> rowA = m[a];
            List<double> rowB = m[b];
            double v = rowA[column];
            int col = m.Columns;
            for (int i = column; i < col; i++)
            {
                rowA[i] -= v * rowB[i];
            }
            return v;
        }

        /// <summary>
        /// Partial pivoting: returns the row at or below rowFrom with the largest absolute value in
        /// column. The comparison is strict, so ties keep the earliest row; for column values 1,
        /// -3, 3 from row 0 it returns row 1.
        /// </summary>
        public static int GetBiggestMagRow(Matrix m, int column, int rowFrom)
        {
            int rows = m.Rows;
            int result = rowFrom;
            double biggest = Math.Abs(m[rowFrom, column]);

            for (int i = rowFrom + 1; i < rows; i++)
            {
                double cur = Math.Abs(m[i, column]);
                if (cur > biggest)
                {
                    result = i;
                    biggest = cur;
                }
            }

            return result;
        }

        /// <summary>
        /// Reduces m itself to the identity, so the caller's matrix is overwritten, and m must be
        /// square. A zero pivot divides by zero and fills rows with infinities or NaN.
        /// </summary>
        public static Matrix Inverse(Matrix m)
        {
            int rows = m.Rows;
            int cols = m.Columns;
            Matrix result = Matrix.Identity(rows);

            for (int i = 0; i < rows; i++)
            {
                int best = GetBiggestMagRow(m, i, i);
                if (best != i)
                {
                    InterchangeRow(m, i, best);
                    InterchangeRow(result, i, best);
                }
                // Normalising the pivot row to 1 is what lets Nullify clear column i using the raw
                // entry as the factor.
                double factor = m[i, i];
                DivideRow(m, i, factor);
                DivideRow(result, i, factor);

                for (int j = 0; j < rows; j++)
                {
                    if (i != j)
                    {
                        double val = Nullify(m, j, i, i);
                        // Mirrors the elimination on result, using the factor Nullify applied.
                        SubstractRow(result, j, i, val);
                    }
                }
            }

            return result;
        }
        #endregion

        #region Operators
        public static Matrix operator *(Matrix A, Matrix B)
        {
            // An r x n by n x c product gives r x c; for example, 2x3 times 3x1 gives 2x1.
            if (A.Columns != B.Rows)
            {
                throw new InvalidOperationException("Incorrect dimensions");
            }
            int rows = A.Rows;
            int cols = B.Columns;
            int inner = A.Columns;
            double[,] result = new double[rows, cols];
            for (int r = 0; r < rows; ++r)
            {
                for (int c = 0; c < cols; ++c)
                {
                    double val = 0;
                    for (int k = 0; k < inner; ++k)
                    {
                        val += A[r, k] * B[k, c];
                    }
                    result[r, c] = val;
                }
            }
            return new Matrix(result);
        }
        #endregion

        #region Indexers
        /// <summary>
        /// Returns the stored row list itself, so edits through it change the matrix, and a set
        /// replaces the whole row.
        /// </summary>
        public List<double> this[int p]
        {
            get
            {
                return elements[p];
            }
            set
            {
                elements[p] = value;
            }
        }

        public double this[int r, int c]
        {
            get
            {
                return elements[r][c];
            }
            set
            {
                elements[r][c] = value;
            }
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            string result = "";
            double val;
            int rows = Rows;
            int cols = Columns;
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    val = this[r, c];
                    if ((val == double.PositiveInfinity) || (val == double.NegativeInfinity))
                    {
                        result += "oo";
                    }
                    else if (double.IsNaN(val))
                    {
                        result += "?";
                    }
                    else
                    {
                        result += val;
                    }
                    result += ";\t";
                }
                // Each entry ends with a semicolon and tab, and each row with a backslash and
                // newline; infinities print as oo and NaN as ?.
                result += @"\" + Environment.NewLine;
            }
            return result;
        }
        #endregion

        #region Elements
        /// <summary>
        /// Appends the list as a new row by reference.
        /// </summary>
        public void Push(List<double> l)
        {
            this.elements.Add(l);
        }

        /// <summary>
        /// Appends a one-entry row, growing a column vector.
        /// </summary>
        public void Push(double l)
        {
            List<double> newL = new List<double>(1);
            newL.Add(l);
            this.elements.Add(newL);
        }
        #endregion

    }
}
