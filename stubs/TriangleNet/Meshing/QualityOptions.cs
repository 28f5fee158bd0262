// Stand-in for the Triangle.NET library's TriangleNet.Meshing.QualityOptions: limits that refining a mesh meets.
namespace TriangleNet.Meshing
{
    public class QualityOptions
    {
        // Largest triangle area allowed (0: no limit).
        public double MaximumArea { get; set; }
    }
}
