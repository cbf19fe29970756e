/*
 * Holds the settings shared by the project views: which overlays to draw, the degree and point
 * count, the optimization flag, the shell parameter, and the active project and algorithm.
 */
namespace mat_290_framework
{
    class Parameters
    {
        /// <summary>
        /// Property over the Degree field; both names reach the same value.
        /// </summary>
        public int degree { get { return Degree; } set { Degree = value; } }

        public bool polyline = true;
        public bool points = true;
        public bool shells = true;

        public int Degree = 1;
        public int N;

        public bool optimized = true;

        public float shellPosition = 0.5f;

        public enum Project { Project1, Project2, Project3, Project4, Project5, Project6, Project7 };
        public Project project = Project.Project5;

        public enum Algorithm { DE_CASTLEJAU, BERNSTEIN, MID_POINT_SUBDIVISION, NEWTON, SPLINE, DE_BOOR, DIVIDED_DIFF, CRAMMERS };
        public Algorithm algorithm = Algorithm.SPLINE;
    }
}
