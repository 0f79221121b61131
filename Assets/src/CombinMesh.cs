/*
 * At start, merges the meshes of all active child MeshFilters into one new mesh on this object's
 * MeshFilter, baking each source's world transform into it, and deactivates the sources.
 */
using UnityEngine;

public class CombinMesh : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		MeshFilter[] meshfliter = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combineinstance = new CombineInstance[meshfliter.Length];
		for (int i = 0; i < meshfliter.Length ; i ++) {
			combineinstance[i].mesh = meshfliter[i].sharedMesh;
			combineinstance[i].transform = meshfliter[i].transform.localToWorldMatrix;
			meshfliter[i].gameObject.SetActive(false);
		}
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combineinstance);
		// GetComponentsInChildren also returned this object's own MeshFilter, so the loop
		// deactivated this object as well; this turns it back on.
		transform.gameObject.SetActive(true);
	}
}
