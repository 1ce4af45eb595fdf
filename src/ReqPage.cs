/*
 * Holds a reference to a requirement items container; Awake and Update do nothing.
 */
using UnityEngine;

public class ReqPage : MonoBehaviour
{
  public ReqItemsContainer ReqItems;
    
	void Awake ()
	{

	}
	
	void Update ()
	{
	
	}
}
