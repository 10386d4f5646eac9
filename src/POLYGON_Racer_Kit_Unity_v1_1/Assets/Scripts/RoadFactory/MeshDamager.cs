using UnityEngine;
using System.Collections.Generic;

public class MeshDamager : MonoBehaviour {

	//the car's deformable meshes and, at the same index, the undamaged mesh each was made from
	public List<MeshFilter> damageMeshFilters=new List<MeshFilter>();
	public List<Mesh> otherMeshes=new List<Mesh>();

	//puts the undamaged meshes back (debug key R in NpcFactory)
	public void ResetVerticesDataByOther(){
		for(int i=0;i<damageMeshFilters.Count && i<otherMeshes.Count;i++){
			if(damageMeshFilters[i]!=null){
				damageMeshFilters[i].sharedMesh=otherMeshes[i];
			}
		}
	}
}
