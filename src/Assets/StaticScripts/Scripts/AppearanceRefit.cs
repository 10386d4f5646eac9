using UnityEngine;
using System.Collections.Generic;

public class AppearanceRefit : MonoBehaviour {

	//filled by Racer.InitAppearanceRefit: the body and window materials, their renderers and material slots
	public List<Material> bodyMaterial=new List<Material>();
	public List<Renderer> bodyRenders=new List<Renderer>();
	public List<int> bodyMaterialIndexs=new List<int>();
	public List<Material> windowMaterial=new List<Material>();
	public List<Renderer> windowRenders=new List<Renderer>();
	public List<int> windowMaterialIndexs=new List<int>();

	//front left, front right, rear left, rear right
	public MeshFilter[] wheelMeshFilters=new MeshFilter[4];

	//the reflection of the garage or the racing scene on the body and windows
	public Texture cubemap;

	//paints the body with performance.bodyColorGradeArray[bodyColorIndex] and fits performance.wheelMeshArray[wheelIndex];
	//an index below 0 means the performance's current one
	public void Refit(Performance performance,int bodyColorIndex=-1,int wheelIndex=-1){
		if(bodyColorIndex<0){
			bodyColorIndex=performance.bodyColorCurrentIndex;
		}
		if(wheelIndex<0){
			wheelIndex=performance.wheelCurrentIndex;
		}

		if(performance.bodyColorGradeArray!=null && performance.bodyColorGradeArray.Length>0){
			Color bodyColor=performance.bodyColorGradeArray[Mathf.Clamp(bodyColorIndex,0,performance.bodyColorGradeArray.Length-1)];
			for(int i=0;i<bodyMaterial.Count;i++){
				if(bodyMaterial[i]!=null){
					bodyMaterial[i].color=bodyColor;
				}
			}
		}

		if(performance.wheelMeshArray!=null && performance.wheelMeshArray.Length>0){
			Mesh wheelMesh=performance.wheelMeshArray[Mathf.Clamp(wheelIndex,0,performance.wheelMeshArray.Length-1)];
			for(int i=0;i<wheelMeshFilters.Length;i++){
				if(wheelMeshFilters[i]!=null){
					wheelMeshFilters[i].sharedMesh=wheelMesh;
				}
			}
		}
	}

	public void SetCubemap(){
		if(cubemap==null){
			return;
		}
		for(int i=0;i<bodyMaterial.Count;i++){
			if(bodyMaterial[i]!=null){
				bodyMaterial[i].SetTexture("_Cube",cubemap);
			}
		}
		for(int i=0;i<windowMaterial.Count;i++){
			if(windowMaterial[i]!=null){
				windowMaterial[i].SetTexture("_Cube",cubemap);
			}
		}
	}
}
