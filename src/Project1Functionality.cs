/*
 * Lets the user place up to 21 control points, move and delete them with the mouse, and draws the
 * Bezier curve they define with the algorithm chosen in the shared parameters. pts_ is the only
 * state the mouse handlers change. DrawScreen reads it on each paint: it draws the optional
 * polyline, the point markers and the highlight, then samples the curve in de Casteljau or
 * Bernstein form, or hands the points to midpoint subdivision. The degree passed to the evaluators
 * is always the point count minus one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace mat_290_framework
{
		class Project1Functionality: IProjectFunctionality
        {	
			/// <summary>
			/// Control points in click order; the curve's degree is Count-1.
			/// </summary>
			List<Point2D> pts_;
			int selectedIndex = -1;
			DeCasteljauMethod_1 deCasteljau;
			BB_formMethod_1 bb_form;
			MPSubdivision mpSubdivision;
			Parameters parameters;

			public Project1Functionality(Parameters p)
			{
                parameters = p;
				pts_ = new List<Point2D>();

				deCasteljau = new DeCasteljauMethod_1();
				bb_form = new BB_formMethod_1();
				mpSubdivision = new MPSubdivision();
			}
			
			/// <summary>
			/// Finds the nearest point by squared distance with no radius limit, so it always
			/// returns some index. The list must not be empty, because pts_[0] is read first.
			/// </summary>
			public int PickPt(Point2D m)
			{
				float minDist = m % pts_[0];
				int index = 0;
				for(int i=1; i<pts_.Count; i++)
				{
					float d = m % pts_[i];
					if(d < minDist) { minDist = d; index = i; }
				}
				return index;
			}
			
			public void Clear()
			{
				pts_.Clear();
                selectedIndex = -1;
			}
			
            /// <summary>
            /// Every move re-picks the nearest point for highlighting, and holding the right button
            /// drags that point to the cursor. Returns true whenever points exist.
            /// </summary>
            public bool MouseMove(object sender, MouseEventArgs e) {
                if (pts_.Count != 0) {
                    selectedIndex = PickPt(new Point2D(e.X, e.Y));
                    if (e.Button == MouseButtons.Right) {
                        pts_[selectedIndex].x = e.X;
                        pts_[selectedIndex].y = e.Y;
                    }

                    return true;
                } else {
                    return false;
                }
            }
			
            public bool MouseDown(object sender, MouseEventArgs e) {
                // Requiring Count <= 20 before adding caps the list at 21 points.
                if (e.Button == MouseButtons.Left && pts_.Count <= 20) {
                    pts_.Add(new Point2D(e.X,e.Y));
                    return true;
                } else if (pts_.Count != 0 && e.Button == MouseButtons.Middle) {
                    int selected = PickPt(new Point2D(e.X, e.Y));
                    pts_.RemoveAt(selected);
                    selectedIndex = -1;
                    return true;
                }

                return false;
            }
			
            public void DrawScreen(PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				// With no points there is nothing to pick or evaluate, so drawing stops before any
				// index is read.
				if(pts_.Count == 0) { return; }
				
                Pen grayDashed = new Pen(Color.Gray, 1);
                Pen graySolid = new Pen(Color.Gray, 1);
                Pen blackSolid = new Pen(Color.Black, 1.5f);

                float[] pattern = { 15.0f, 12.0f };
                grayDashed.DashPattern = pattern;


                if (parameters.polyline)
                {
                    for (int i = 1; i < pts_.Count; i++)
                        g.DrawLine(grayDashed, pts_[i - 1].P(), pts_[i].P());
                }

                if (parameters.points)
                {
                    foreach (Point2D p in pts_)
                    {
                        g.DrawEllipse(graySolid, p.x - 7, p.y - 7, 15, 15);
                    }
                }

                if (selectedIndex != -1)
                {
                    g.FillEllipse(new SolidBrush(Color.Blue), pts_[selectedIndex].x - 6, pts_[selectedIndex].y - 6, 13, 13);
                }
				
				// The number of samples grows with the point count: 4 points give 24 segments, a
				// step of 1/24, about 0.041667.
				int subDivisions = 6;
                float solution = pts_.Count * subDivisions;
				float step = 1.0f / solution;

				switch (parameters.algorithm) {
				case Parameters.Algorithm.DE_CASTLEJAU:
                        Point2D old = new Point2D(DeCastlejau(0));
						// Float accumulation may stop just short of 1, so the last segment is
						// drawn separately to the curve's end at t = 1.
						for(float t = step; t < 1; t += step)
						{
							Point2D p = old;
                            old = DeCastlejau(t);
                            g.DrawLine(blackSolid, p.P(), old.P());
						}

                        g.DrawLine(blackSolid, old.P(), DeCastlejau(1).P());

                        if (parameters.shells)
                        {
                            graySolid.Color = Color.Red;
                            // Passes the degree, the t held in parameters.shellPosition and the
                            // control points.
                            deCasteljau.DrawShells(g, grayDashed, pts_.Count - 1, parameters.shellPosition, pts_);
                        }

						break;
				case Parameters.Algorithm.BERNSTEIN:
                          Point2D oldBer = new Point2D(Bernstein(0));
						for(float t = step; t < 1; t += step)
						{
							Point2D p = oldBer;
                            oldBer = Bernstein(t);
                            g.DrawLine(blackSolid, p.P(), oldBer.P());
						}

                        g.DrawLine(blackSolid, oldBer.P(), Bernstein(1).P());

						break;
				case Parameters.Algorithm.MID_POINT_SUBDIVISION:
                        // The same 6 serves as the subdivision depth, so 4 control points become
                        // 64*3+1 = 193 drawn points.
                        mpSubdivision.Draw(g, blackSolid, pts_, subDivisions);
						break;
				default: break;
				} 
				
				Font f = new Font("Arial", 12);
				g.DrawString(parameters.algorithm.ToString(), f, Brushes.Black, 0, 30);
				// The header shows the algorithm, the shell t, the sampling step and the point
				// count.
				g.DrawString("t-value: " + parameters.shellPosition.ToString("F"), f, Brushes.Black, 500, 30);
				g.DrawString("t-step: " + step.ToString("F6"), f, Brushes.Black, 600, 30);
                g.DrawString(pts_.Count.ToString(), f, Brushes.Black, 750, 30);
            }
			
            private Point2D DeCastlejau(float t) {
                return deCasteljau.AtTime(pts_.Count - 1, t, pts_);
            }

            private Point2D Bernstein(float t) {
                return bb_form.AtTime(pts_.Count - 1, t, pts_);
            }
		}
		
}
