using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds scene objects by component type and object name (no names = any name), and picks the one
/// nearest to the middle of the camera's view.
/// </summary>
public class SearchItem {
	Type componentType;
	string[] names;
	
	public SearchItem(Type componentType, string[] names){
		this.componentType = componentType;
		this.names = names;
	}
	
	public MonoBehaviour Find(){
		return FindNearest(FindObjects(componentType, names));
	}
	
	public static MonoBehaviour[] FindObjects(Type componentType, string[] names){
		List<MonoBehaviour> found = new List<MonoBehaviour>();
		foreach(UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(componentType)){
			MonoBehaviour behaviour = (MonoBehaviour)obj;
			if(names.Length == 0 || Array.IndexOf(names, behaviour.name) >= 0){
				found.Add(behaviour);
			}
		}
		return found.ToArray();
	}
	
	/// <summary>
	/// Null for an empty list.
	/// </summary>
	public static MonoBehaviour FindNearest(MonoBehaviour[] objects){
		MonoBehaviour nearest = null;
		float best = float.MaxValue;
		foreach(MonoBehaviour behaviour in objects){
			Vector3 view = Camera.main.WorldToViewportPoint(behaviour.transform.position);
			float distance = (view.x - 0.5f) * (view.x - 0.5f) + (view.y - 0.5f) * (view.y - 0.5f);
			if(distance < best){
				best = distance;
				nearest = behaviour;
			}
		}
		return nearest;
	}
}
