using UnityEngine;

/// <summary>
/// Debug script: A loads all local data, S prints the count and item 1005.
/// </summary>
public class readexcel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		
	}
	
	// Update is called once per frame
	void Update () {
	if(Input.GetKeyDown(KeyCode.A)) {
			print ("aaaaaaaaaaaaa");
		StartCoroutine(LocalData.LoadAllData());
		}
		if(Input.GetKeyDown(KeyCode.S)) {
			print(LocalData.EquitTempleteDataArray.Count);
			// Assumes the data was loaded with A first and key 1005 exists; otherwise this lookup
			// fails.
			EquitTemplete equitTemplete= LocalData.EquitTempleteDataArray[1005];
			print("id："+equitTemplete.id+"这个物件是： "+equitTemplete.describe+"模型是："+equitTemplete.modelshow);

		}
	}
}
