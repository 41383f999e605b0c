/*
 * Draws a flat triangular arrow in the object's local space and recolours it to show whether the
 * current aim is valid. Awake must run first: it adds the mesh components, builds the triangle and
 * keeps the tip vertex's index. UpdateGeometry later moves only that tip to stretch the arrow to
 * the current Length. SaveArrowInGhost hands the finished mesh and rotation to the ghost-arrow
 * singleton.
 */
using UnityEngine;

public class AimingArrow : MonoBehaviour
{
    private Meshbuilder _builder;
    private MeshFilter _meshFilter;
    private MeshRenderer _meshRenderer;
    public Material ArrowMaterial;

    /// <summary>
    /// Moves the tip vertex to y = Length + CenterOffset and leaves the two base corners alone, so
    /// the arrow gets longer or shorter without getting wider.
    /// </summary>
    public void UpdateGeometry()
    {
        Vector3 tip = _builder.GetVertex(_tipIndex);
        tip.y = Length + CenterOffset;
        _builder.SetSavedVertex(tip,_tipIndex);
        _builder.ApplySavedVertex();
    }

    /// <summary>
    /// This changes sharedMaterial, so every renderer that uses the same material asset changes
    /// colour too: opaque yellow when valid, red otherwise.
    /// </summary>
    public void SetValid(bool valid)
    {
        if(valid)
        _meshRenderer.sharedMaterial.SetColor("_Color", new Color(1,1,0,1));
         else
         _meshRenderer.sharedMaterial.SetColor("_Color", Color.red);
    }

    private int _tipIndex;
    public float Length;
    public float Width;
    public float CenterOffset;

    private bool _showArrow;

    // Use this for initialization
    void Awake()
    {
        _meshFilter = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));

        _meshRenderer =
        (MeshRenderer)gameObject.AddComponent(typeof(MeshRenderer));
        _meshRenderer.sharedMaterial = ArrowMaterial;

        _builder = new Meshbuilder();

       
        // For example, Length 2, Width 0.5 and CenterOffset 1 give a tip at (0,3,0) and a base
        // from (-0.5,1,0) to (0.5,1,0).
        _tipIndex = _builder.AddTriangle(new Vector3(0, Length + CenterOffset, 0),
                                         new Vector3(-Width, CenterOffset, 0),
                                         new Vector3(Width, CenterOffset, 0), Color.white);        
        
        _meshFilter.sharedMesh = _builder.GetMesh();

        _builder.SaveVertexBuffer();
    }

    public void SaveArrowInGhost()
    {
        AimingArrowGhost.Instance.SetGhostArrow(_meshFilter.sharedMesh, transform.rotation);
    }

    

}
