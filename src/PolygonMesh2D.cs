/*
 * Builds a flat render mesh matching a PolygonCollider2D outline once in Start, which also runs in
 * edit mode. The collider path becomes the vertices at depth zPosition, and Triangulator supplies
 * the triangles.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class PolygonMesh2D : MonoBehaviour
{
    protected PolygonCollider2D polygon;
    protected MeshFilter meshFilter;

    /// <summary>
    /// Not assigned here, so it stays 0 and path 0 is used.
    /// </summary>
    private int pathIndex;

    public float zPosition;

    void Start()
    {
        polygon = gameObject.GetComponent<PolygonCollider2D>();
        meshFilter = gameObject.GetComponent<MeshFilter>();

        // Triangulates the collider's path and places its vertices at zPosition.
        Vector2[] path = polygon.GetPath(pathIndex);
        Vector3[] vertices = new Vector3[path.Length];
        for (int i = 0; i < path.Length; i++)
        {
            vertices[i] = new Vector3(path[i].x, path[i].y, zPosition);
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = new Triangulator(path).Triangulate();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        meshFilter.mesh = mesh;
    }
}
