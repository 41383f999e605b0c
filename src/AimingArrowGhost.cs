/*
 * Shows a frozen copy of the last aiming arrow through one instance that other scripts reach via
 * Instance. SetGhostArrow stores a mesh and arms the ghost, Show reveals it only while it is armed
 * and not blocked, Hide just deactivates it, and Disable both hides it and clears the armed and
 * blocked flags.
 */
using UnityEngine;

public class AimingArrowGhost : MonoBehaviour {

    static AimingArrowGhost _instance;
    private MeshFilter _meshFilter;
    private MeshRenderer _meshRenderer;
    private bool _showGhostArrow;
    private bool _blockGhostArrow;

    public Material GhostArrowMaterial; 
  
	void Awake () {

        // Instance stays null until this Awake runs.
        _instance = this;

        _meshFilter = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));

        _meshRenderer =
        (MeshRenderer)gameObject.AddComponent(typeof(MeshRenderer));
        _meshRenderer.sharedMaterial = GhostArrowMaterial;

        _showGhostArrow = false;

	}
	
    public static AimingArrowGhost Instance {get {return _instance; } }

    public void Show()
    {
        if(_showGhostArrow && !_blockGhostArrow)
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetGhostArrow(Mesh mesh, Quaternion rotation)
    {
        // Destroys the copy made by the previous call before storing a new one.
        Destroy(_meshFilter.sharedMesh);
        // Stores a copy, so later changes to the live arrow's mesh do not reach the ghost.
        _meshFilter.mesh = (Mesh) Instantiate(mesh);

        transform.rotation = rotation;

        _showGhostArrow = true;
    }

    public void Block()
    {
        _blockGhostArrow = true;
    }

    public void Disable()
    {
        gameObject.SetActive(false);
        _showGhostArrow = false;
        _blockGhostArrow = false;
    }

}
