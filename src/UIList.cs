using UnityEngine;
using System.Collections;

/// <summary>
/// Stacks cell prefabs downward under this transform. Each cell gets a "Refresh" message with its
/// data item.
/// </summary>
public class UIList : MonoBehaviour
{
	//Objects
	public Camera cam;
	
	//Fancy Values
	public float tension;
	public float cellHeight;
	
	//Info
	public ArrayList info = new ArrayList();
	public System.Collections.Generic.List<GameObject> cells = new System.Collections.Generic.List<GameObject>();
	
	private void Start()
	{
		// Clears any children left in the scene, except those tagged "canvas".
		Clear();
	}
	
	//SendMessage for when a UIList child is changed
	public void RefreshExisting()
	{
		for(int i = 0;i<cells.Count;i++)
		{
			cells[i].SendMessage("RefreshExisting");
		}
	}
	
	//Build a new list
	public void BuildList(ArrayList list, GameObject cellPrefab, float cellHeight)
	{
		Clear();
		info = new ArrayList();
		// Resets the cell list, so RefreshExisting only messages cells built by this call.
		cells = new System.Collections.Generic.List<GameObject>();
		if(list != null)
		{
			info.AddRange(list);
			AddCells(list.Count,list,cellPrefab,cellHeight);
		}
		
	}
	
	//Build a new list with different cell prefabs
	public void BuildList(ArrayList list, GameObject cellPrefab1, float cellHeight1, GameObject cellPrefab2, float cellHeight2)
	{
		// Elements of the first element's type use prefab 1, and all others use prefab 2. A null or
		// empty list builds nothing.
		if(list != null && list.Count > 0)
		{
			System.Type commonType = list[0].GetType();
			Clear();
			info = new ArrayList();
			cells = new System.Collections.Generic.List<GameObject>();
			if(list != null)
			{
				info.AddRange(list);
			}

			for(int i = 0; i < list.Count; i++)
			{
				if(list[i].GetType() == commonType)
				{
					AddSingleCell(list[i], cellPrefab1, cellHeight1);
				}
				else
				{
					AddSingleCell(list[i], cellPrefab2, cellHeight2);
				}
			}
		}
	}

	//Add a single cell
	void AddSingleCell<T>(T obj, GameObject cellPrefab, float cellHeight)
	{
		GameObject tmpObj = (GameObject)Instantiate(cellPrefab);
		tmpObj.transform.parent = transform;
		tmpObj.transform.localScale = Vector3.one;
		
		//Stack
		if(cells.Count > 0)
		{
			// Places the cell below the previous one, using that cell's UICell.cellHeight rather
			// than the cellHeight argument.
			tmpObj.transform.localPosition = new Vector3(0,cells[cells.Count-1].transform.localPosition.y - cells[cells.Count-1].GetComponent<UICell>().cellHeight,0);
		}
		else
		{
			tmpObj.transform.localPosition = Vector3.zero;
		}
		
		//Other
		cells.Insert(cells.Count,tmpObj);
		
		//Refresh
		tmpObj.SendMessage("Refresh",obj);
	}
	
	//Add some cells
	void AddCells(int numberToAdd,ArrayList list, GameObject cellPrefab, float cellHeight)
	{
		for(int i = 0;i<list.Count;i++)
		{
			GameObject tmpObj = (GameObject)Instantiate(cellPrefab);
			tmpObj.transform.parent = transform;
			tmpObj.transform.localScale = Vector3.one;
			// Fixed spacing: with cellHeight 80, cells sit at y = 0, -80, -160.
			tmpObj.transform.localPosition = new Vector3(0,-(cellHeight*i),0);
			cells.Insert(cells.Count,tmpObj);
			tmpObj.SendMessage("Refresh",list[i]);
		}
	}
	
	//Reset list
	public void Clear()
	{
		// Destroy is deferred to the end of the frame, so the removed children are still under
		// this transform for the rest of the frame.
		foreach(Transform child in transform)
		{
			if(child.tag != "canvas")
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}
	
	void Update()
	{
		//List tension
		if(cam != null)
		{
			// Recomputed each frame as the world distance from the list to the camera.
			tension = Vector3.Distance(transform.position, cam.transform.position);
		}
	}
}
