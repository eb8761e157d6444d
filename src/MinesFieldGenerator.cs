/*
 * Places a random subset of mines on a grid covering a rectangle. GenerateMinesField clears the
 * old mines and builds grid cells of mineSize. It shuffles the cells and instantiates up to
 * maxMineCount mines under this transform at y = -1. The rect's height runs along world x and its
 * width along world z, in both the grid and the gizmo.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinesFieldGenerator : MonoBehaviour 
{
	public Transform minePrefab;
	public Rect areaOfMines;
	public float mineSize = 1.0f;
	public int maxMineCount = 3;

	private List<Vector3> minePositions;


	void Awake()
	{
		minePositions = new List<Vector3>();
	}

	void Start()
	{
		GenerateMinesField();
	}

	public void GenerateMinesField()
	{
		ClearMinesField();
		minePositions.Clear();

		// Comparing int counters to these float counts rounds partial cells up: a width of 2.5
		// with size 1 gives 3 rows.
		float lengthCount = areaOfMines.height / mineSize;
		float widthCount = areaOfMines.width / mineSize;
		
		for (int i=0; i<widthCount;i++)
		{
			for (int m=0; m<lengthCount;m++)
			{
				// For example, center (0,0), width 2, height 3, size 1 gives x values -1.5, -0.5,
				// 0.5 and z values -1, 0: six cells.
				minePositions.Add(new Vector3(areaOfMines.center.x - areaOfMines.height * 0.5f + m * mineSize,-1,areaOfMines.center.y - areaOfMines.width*0.5f + i * mineSize));
			}
		}

		ShafleArray (minePositions);

		// The clamp overwrites the field, so the smaller count persists into later calls.
		if (maxMineCount > minePositions.Count)
			maxMineCount = minePositions.Count;

		for (int j=0; j<maxMineCount; j++)
		{
			Vector3 temp = minePositions[j];
			Transform mine = Instantiate(minePrefab) as Transform;
			mine.parent = transform;
			mine.position = new Vector3(temp.x,-1,temp.z);
		}
	}

	public void ShafleArray(List<Vector3> list)
	{
		for (int i=0; i<list.Count; i++)
		{
			// Each index is swapped with a random index from the whole list, so an element can
			// move more than once.
			int secondIndex = Random.Range(0,list.Count);
			
			if (secondIndex != i)
			{
				Vector3 tempPos = list[i];
				list[i] = list[secondIndex];
				list[secondIndex] = tempPos;
			}
		}
	}

	public void ClearMinesField()
	{
		foreach (Transform current in transform)
		{
			// Destroy is deferred to the end of the frame, so the old mines still exist while the
			// new ones are created.
			Destroy(current.gameObject);
		}
	}

	void OnDrawGizmos()
	{
		// The gizmo uses the same height-on-x, width-on-z mapping as the grid, so it matches the
		// placed cells.
		Gizmos.DrawCube(new Vector3(areaOfMines.center.x,0,areaOfMines.center.y),new Vector3(areaOfMines.height,1,areaOfMines.width));
	}
}
