using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace mat_290_framework
{
    /// <summary>
    /// Main window: holds the Parameters shared by every screen, creates the screen picked in the
    /// Project menu, hands it the paint and mouse events and lets the user change the parameters.
    /// </summary>
    class MAT290 : Form
    {
        /// <summary>
        /// Knot sequence read by Projects 6 and 7.
        /// </summary>
        public static List<float> knot_ = new List<float>();

        /// <summary>
        /// One entry per Project menu item; entry k builds ProjectKFunctionality.
        /// </summary>
        static readonly Func<Parameters, IProjectFunctionality>[] screens = {
            p => new Project0Functionality(p), p => new Project1Functionality(p),
            p => new Project2Functionality(p), p => new Project3Functionality(p),
            p => new Project4Functionality(p), p => new Project5Functionality(p),
            p => new Project6Functionality(p), p => new Project7Functionality(p)
        };

        Parameters parameters = new Parameters();
        IProjectFunctionality project;

        // The screens draw their text at y = 30, below the menu's 24 pixels; the font is small
        // enough for the number fields to fit in them.
        MenuStrip menu = new MenuStrip { AutoSize = false, Height = 24, Font = new Font("Arial", 8.25f) };
        ToolStripMenuItem algorithms = new ToolStripMenuItem("Algorithm");
        ToolStripMenuItem options = new ToolStripMenuItem("Options");
        NumericUpDown degree = Number(1, 20, 1, 0);
        NumericUpDown n = Number(2, 60, 1, 0);
        NumericUpDown shellPosition = Number(0, 1, 0.05m, 2);
        TextBox knots = new TextBox();
        /// <summary>
        /// Set while the controls are being made to show the parameters, so that their change
        /// events do not act on them.
        /// </summary>
        bool showing;

        public MAT290()
        {
            Text = "MAT290";
            ClientSize = new Size(1000, 600);
            BackColor = Color.White;
            // Drags repaint on every move; the whole window is drawn again after a resize.
            DoubleBuffered = true;
            ResizeRedraw = true;

            ToolStripMenuItem projects = new ToolStripMenuItem("Project");
            for (int k = 0; k < screens.Length; k++)
            {
                int screen = k;
                projects.DropDownItems.Add("Project" + k, null, (s, e) => Open(screen));
            }
            foreach (Parameters.Algorithm a in Enum.GetValues(typeof(Parameters.Algorithm)))
            {
                Parameters.Algorithm algorithm = a;
                algorithms.DropDownItems.Add(a.ToString(), null, (s, e) => { parameters.algorithm = algorithm; Changed(); });
            }
            foreach (string name in new[] { "polyline", "points", "shells", "optimized" })
            {
                FieldInfo field = typeof(Parameters).GetField(name);
                ToolStripMenuItem item = new ToolStripMenuItem(name) { CheckOnClick = true, Tag = field };
                item.Click += (s, e) => { field.SetValue(parameters, item.Checked); Changed(); };
                options.DropDownItems.Add(item);
            }
            degree.ValueChanged += (s, e) => { if (!showing) { parameters.degree = (int)degree.Value; SetN(); Changed(); } };
            n.ValueChanged += (s, e) => { if (!showing) { parameters.N = (int)n.Value; SetN(); Changed(); } };
            shellPosition.ValueChanged += (s, e) => { if (!showing) { parameters.shellPosition = (float)shellPosition.Value; Changed(); } };
            knots.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; ApplyKnots(); } };

            menu.Items.AddRange(new ToolStripItem[] {
                projects, algorithms, options,
                new ToolStripMenuItem("Clear", null, (s, e) => { project.Clear(); SetN(); Changed(); }),
                new ToolStripLabel("Degree"), Host(degree, 50),
                new ToolStripLabel("N"), Host(n, 50),
                new ToolStripLabel("t"), Host(shellPosition, 50),
                new ToolStripLabel("Knots"), Host(knots, 300)
            });
            Controls.Add(menu);
            MainMenuStrip = menu;

            // The enum starts at Project1, so the screen it names is one further along.
            Open((int)parameters.project + 1);
        }

        static NumericUpDown Number(decimal minimum, decimal maximum, decimal increment, int decimalPlaces)
        {
            return new NumericUpDown { Minimum = minimum, Maximum = maximum, Increment = increment, DecimalPlaces = decimalPlaces };
        }

        static ToolStripControlHost Host(Control control, int width)
        {
            // The minimum size keeps the host from shrinking the control to its preferred width.
            control.MinimumSize = new Size(width, 0);
            return new ToolStripControlHost(control) { AutoSize = false, Size = new Size(width, 20) };
        }

        void Open(int k)
        {
            // The constructor sets the screen's own defaults in the shared parameters.
            project = screens[k](parameters);
            Parameters.Project named;
            if (Enum.TryParse("Project" + k, out named))
                parameters.project = named;
            if (project is Project7Functionality)
                parameters.degree = Project7Functionality.project7.internalDegree;
            Changed();
        }

        /// <summary>
        /// After anything that may change the parameters or the points: the knots and the controls
        /// follow, and the screen is repainted at once.
        /// </summary>
        void Changed()
        {
            DefaultKnots();
            ShowParameters();
            Refresh();
        }

        /// <summary>
        /// Project 5 keeps N - degree handles; N stays above the degree so that one is left.
        /// </summary>
        void SetN()
        {
            parameters.N = Math.Max(parameters.N, parameters.degree + 1);
            if (project is Project5Functionality)
                ((Project5Functionality)project).SetN(parameters.N);
        }

        void ShowParameters()
        {
            showing = true;
            foreach (ToolStripMenuItem item in algorithms.DropDownItems)
                item.Checked = item.Text == parameters.algorithm.ToString();
            foreach (ToolStripMenuItem item in options.DropDownItems)
                item.Checked = (bool)((FieldInfo)item.Tag).GetValue(parameters);
            ShowValue(degree, parameters.degree);
            ShowValue(n, parameters.N);
            ShowValue(shellPosition, (decimal)parameters.shellPosition);
            // Project 6 sets the degree itself from its point count; N is Project 5's alone.
            degree.Enabled = !(project is Project6Functionality);
            n.Enabled = project is Project5Functionality;
            knots.Enabled = Points() != null;
            showing = false;
        }

        static void ShowValue(NumericUpDown control, decimal value)
        {
            control.Value = Math.Max(control.Minimum, Math.Min(control.Maximum, value));
        }

        /// <summary>
        /// The control points of Project 6 or 7, the screens that read the knots; null elsewhere.
        /// </summary>
        List<Point2D> Points()
        {
            if (project is Project6Functionality)
                return Project6Functionality.project6.pts_;
            if (project is Project7Functionality)
                return Project7Functionality.project7.pts_;
            return null;
        }

        /// <summary>
        /// How many knots Projects 6 and 7 read, pts_.Count + degree + 1; -1 on the other screens.
        /// </summary>
        int KnotCount()
        {
            List<Point2D> pts = Points();
            return pts == null ? -1 : pts.Count + parameters.degree + 1;
        }

        /// <summary>
        /// When the count is off, the uniform knots 0, 1, ... take the place of the knots.
        /// </summary>
        void DefaultKnots()
        {
            int count = KnotCount();
            if (count < 0 || knot_.Count == count)
                return;
            knot_ = Enumerable.Range(0, count).Select(i => (float)i).ToList();
            ShowKnots();
        }

        void ShowKnots()
        {
            knots.Text = string.Join(" ", knot_.Select(k => k.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Numbers separated by spaces or commas; only a list of the count the screen reads
        /// replaces the knots. On Project 6 the points become the de Boor points of the same curve.
        /// </summary>
        void ApplyKnots()
        {
            List<float> typed = new List<float>();
            foreach (string word in knots.Text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                float knot;
                if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out knot))
                {
                    typed = null;
                    break;
                }
                typed.Add(knot);
            }
            if (typed != null && typed.Count == KnotCount())
            {
                knot_ = typed;
                if (project is Project6Functionality)
                    Project6Functionality.project6.RecalculatePoints(knot_);
            }
            ShowKnots();
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Projects 0 and 5 lay themselves out from the clip rectangle, so they are given the
            // whole area below the menu, whatever part of the window is being repainted.
            project.DrawScreen(new PaintEventArgs(e.Graphics, Rectangle.FromLTRB(0, menu.Bottom, ClientSize.Width, ClientSize.Height)));
        }

        // Projects 3 and 4 decide in the mouse handler what the next paint recomputes, so the
        // screen is repainted at once, before another mouse event can change that decision.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (project.MouseDown(this, e))
                Changed();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (project.MouseMove(this, e))
                Refresh();
        }
    }
}
