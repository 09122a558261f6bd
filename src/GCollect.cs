/*
 * Context-menu command that forces a full garbage collection on demand.
 */
using UnityEngine;

public class GCollect : MonoBehaviour {

    [ContextMenu("GC")]
	void CollectTextures () {
        
        System.GC.Collect();
	}
}
