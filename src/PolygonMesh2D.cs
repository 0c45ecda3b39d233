using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class PolygonMesh2D : MonoBehaviour
{
    protected PolygonCollider2D polygon;
    protected MeshFilter meshFilter;

    private int pathIndex;

    public float zPosition;

    void Start()
    {
        polygon = gameObject.GetComponent<PolygonCollider2D>();
        meshFilter = gameObject.GetComponent<MeshFilter>();
    }
}
