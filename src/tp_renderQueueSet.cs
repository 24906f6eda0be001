/*
 * Once at Start, sets the render queue of every material on this object's renderer, or on all
 * renderers in its hierarchy when setChild is on.
 */
using UnityEngine;

[AddComponentMenu("SelneNo/Set RenderQueue")]
public class tp_renderQueueSet : MonoBehaviour{
	
	public bool setChild;
	public int queue = 2000;
	public bool isSharedMaterial = true;//是否由共享材质--影响效率
	
	void Start () {
		//该脚本被用于粒子效果排序,将排序设置在外部文件用于分别设置,也可直接设置材质RenderQueue的值.
		if(setChild){
			Renderer[] childRenderer = gameObject.GetComponentsInChildren<Renderer>();
			foreach( Renderer R in childRenderer){
				_SetRenderQueue(R,queue);
			}
		}else if(null != renderer){
			_SetRenderQueue(renderer,queue);
		}
		
	}
	
	private void _SetRenderQueue(Renderer renderer,int num){
		// sharedMaterials changes the material assets for every renderer using them; materials
		// gives this renderer its own copies.
		Material[] MS = isSharedMaterial?renderer.sharedMaterials:renderer.materials;
		if(MS!=null){
			
			foreach(Material m in MS){
				if(null != m)
					m.renderQueue = num;
			}
		}
	}
}
