/*
 * Merges every active child mesh under this object into one new mesh per distinct material name,
 * then destroys the original group. Awake first gathers filters and renderers recursively, and
 * getMaterials builds the distinct materials with their layers and counts. Each new object sits
 * under this object's parent, with vertices placed relative to this object's position. Source
 * children are deactivated as they are merged.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupToMesh : MonoBehaviour {
	private List<MeshFilter> meshFilter = new List<MeshFilter>();
	private List<MeshRenderer> meshRenderer = new List<MeshRenderer>();
	private MeshRenderer myRenderer;
	private List<Material> meshMaterial = new List<Material>();
	private List<LayerMask> meshLayer = new List<LayerMask>();
	private int[] meshMaterialCount;
	
	void Awake() {
		
		getMeshComponentsInChildrens(transform);
		getMaterials();
		
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>(false);
		
		for (int i = 0; i < meshMaterial.Count; i++) {
			
			GameObject newMeshObject = new GameObject();
			
			newMeshObject.transform.parent = transform.parent;
			newMeshObject.transform.localPosition = Vector3.zero;
			newMeshObject.name = "grouped_mesh_" + (i + 1);
			
			newMeshObject.AddComponent<MeshFilter>();
			newMeshObject.GetComponent<MeshFilter>().mesh = new Mesh();
			
			newMeshObject.layer = (int)meshLayer[i]; 
			
			int combineIndex = 0;
			// meshMaterialCount holds matches minus one, because the first renderer with a
			// material adds a count of 0, so the +1 makes room for every match; three renderers
			// sharing one material give a count of 2 and an array of 3.
			CombineInstance[] combine = new CombineInstance[meshMaterialCount[i] + 1];	
			
			for (int m = 0; m < meshFilters.Length; m++) {
				
				if (meshMaterial[i].name == meshRenderer[m].material.name) {
					
					
					combine[combineIndex].mesh = meshFilters[m].sharedMesh;
					// The translation subtracts this object's world position, so vertices end up
					// relative to it, while rotation and lossy scale are taken as they are in
					// world space.
					combine[combineIndex].transform = Matrix4x4.TRS(new Vector3(meshFilters[m].transform.position.x - transform.position.x,meshFilters[m].transform.position.y - transform.position.y,meshFilters[m].transform.position.z - transform.position.z), meshFilters[m].transform.rotation, meshFilters[m].transform.lossyScale);
					meshFilters[m].gameObject.SetActive(false);
					
					combineIndex++;
				}
			}
			
			newMeshObject.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
			newMeshObject.AddComponent<MeshRenderer>();
			newMeshObject.GetComponent<MeshRenderer>().material = meshMaterial[i];
			
			newMeshObject.GetComponent<MeshFilter>().mesh.RecalculateNormals();
			newMeshObject.GetComponent<MeshFilter>().mesh.RecalculateBounds();
			newMeshObject.GetComponent<MeshFilter>().mesh.Optimize();
			
		}
		
		// The merged objects hang under this object's parent rather than under this object, so
		// they outlive it.
		Destroy(gameObject);
		Destroy(this);
	}
	
	
	void getMeshComponentsInChildrens(Transform _transform) {
		
		foreach (Transform child in _transform) {
			
			MeshFilter mf = child.GetComponent<MeshFilter>();
			MeshRenderer mr = child.GetComponent<MeshRenderer>();
			
			if (mf && child.gameObject.activeInHierarchy){
				
				meshFilter.Add(mf);
				
				meshRenderer.Add(mr);
				
			}
			
			getMeshComponentsInChildrens(child);
			
		}
	}
	
	void getMaterials() {
		
		
		List<int> materialCount = new List<int>();
		
		for (int i = 0; i < meshRenderer.Count; i++) {
			
			bool hasMat = false;
			
			for (int j = 0; j < meshMaterial.Count; j++) {
				
				
				// Matching is by name, not reference; an unmatched name adds the material, the
				// renderer's layer and a count of 0.
				if (meshMaterial[j].name == meshRenderer[i].material.name) {
					
					materialCount[j]++;					
					hasMat = true;
				}
				
			}
			
			if (!hasMat) {
				
				
				meshMaterial.Add(meshRenderer[i].material);
				meshLayer.Add(meshRenderer[i].gameObject.layer);
				materialCount.Add(0);
				
			}
			
		}
		
		meshMaterialCount = materialCount.ToArray();
		
	}
	
	void Update() {
		
	}
}
