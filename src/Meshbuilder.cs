/*
 * Collects coloured triangles and turns them into a mesh whose indices are simply 0 to n-1; for
 * example, two triangles give indices 0 to 5, and AddTriangle returns 0 and then 3. Each GetMesh
 * call builds a new mesh and replaces the stored one. SaveVertexBuffer must follow GetMesh and
 * copies its vertices; SetSavedVertex edits that copy, and ApplySavedVertex writes a fresh copy
 * back. GetVertex reads the builder's own list, so saved edits never show there.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Meshbuilder
{
    private List<Vector3> _vertices = new List<Vector3>();
    private List<Color> _colors = new List<Color>();
    private Mesh _mesh;
    private Vector3[] _savedVertices;

    // Returns the index of the first vertex, a.
    public int AddTriangle(Vector3 a, Vector3 b, Vector3 c, Color color)
    {
        int first = _vertices.Count;
        _vertices.AddRange(new Vector3[] { a, b, c });
        _colors.AddRange(new Color[] { color, color, color });
        return first;
    }

    public Vector3 GetVertex(int index)
    {
        return _vertices[index];
    }

    public Mesh GetMesh()
    {
        _mesh = new Mesh();
        _mesh.vertices = _vertices.ToArray();
        _mesh.colors = _colors.ToArray();
        // Each triangle is three vertices added in a row.
        _mesh.triangles = Enumerable.Range(0, _vertices.Count).ToArray();
        return _mesh;
    }

    public void SaveVertexBuffer()
    {
        _savedVertices = (Vector3[])_mesh.vertices.Clone();
    }

    public void SetSavedVertex(Vector3 vertex, int index)
    {
        _savedVertices[index] = vertex;
    }

    public void ApplySavedVertex()
    {
        _mesh.vertices = (Vector3[])_savedVertices.Clone();
    }
}
