/*
 * Keeps a pool of NAItem instances under this transform and lays out the active ones in a row or
 * column. Setting numItems creates missing items, sets the existing ones active or inactive by
 * index, then repositions. Items are never destroyed, only hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NAItemsContainer : MonoBehaviour
{
	public NAItem NAItemPrefab;

	public bool vertical;

	public bool enableMinCellWidth;

	public float CellWidth = 200f;

	public float MinCellWidth = 100f;

	public int countToMinCellWidth = 3;

	private List<NAItem> itemsList = new List<NAItem>();

	public int numItems
	{
		get
		{
			return this.getItems().Count;
		}
		set
		{
			int count = this.itemsList.Count;
			if (value > this.itemsList.Count)
			{
				for (int i = count; i < value; i++)
				{
					this.AddNewItem();
				}
			}
			for (int j = 0; j < count; j++)
			{
				if (j >= value)
				{
					this.itemsList[j].gameObject.SetActive(false);
				}
				else
				{
					this.itemsList[j].gameObject.SetActive(true);
				}
			}
			this.Reposition();
		}
	}

	private void AddNewItem()
	{
		NAItem item = UnityEngine.Object.Instantiate(this.NAItemPrefab) as NAItem;
		item.transform.parent = base.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;
		this.itemsList.Add(item);
	}

	/// <summary>
	/// Builds a new list holding only active items; numItems counts these rather than the whole
	/// pool.
	/// </summary>
	public List<NAItem> getItems()
	{
		List<NAItem> activeItems = new List<NAItem>();
		int count = this.itemsList.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.itemsList[i].gameObject.activeSelf)
			{
				activeItems.Add(this.itemsList[i]);
			}
		}
		return activeItems;
	}

	private void Reposition()
	{
		float count = this.numItems;
		// Centers a horizontal row: with 3 items the offset is -1, giving positions of -1, 0 and 1
		// cell widths. MinCellWidth applies when enableMinCellWidth is set and count reaches
		// countToMinCellWidth.
		float offset = 0.5f - count / 2f;
		float cellWidth = 0f;
		if (!this.enableMinCellWidth || count < this.countToMinCellWidth)
		{
			cellWidth = this.CellWidth;
		}
		else
		{
			cellWidth = this.MinCellWidth;
		}
		for (int i = 0; i < count; i++)
		{
			if (!this.vertical)
			{
				this.itemsList[i].transform.localPosition = new Vector3((i + offset) * cellWidth, 0f, 0f);
			}
			else
			{
				// Columns start at zero and grow downward without centering.
				this.itemsList[i].transform.localPosition = new Vector3(0f, -i * cellWidth, 0f);
			}
		}
	}
}
