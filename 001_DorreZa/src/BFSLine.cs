/*
 * Records a path of point keys in visit order; the first revisited point closes it, stops further
 * additions and copies the loop into closeLine.
 */
using UnityEngine;
using System.Collections.Generic;


public class BFSLine  {

	public List<string> Line = new List<string>();
	public bool isClose = false;
	public bool isStop = false;
	public List<string> closeLine = new List<string>();
	public BFSLine()
	{
		
	}

	public void AddPoint(string P)
	{
		if(isClose)
			return;
		
		int retropoint = 0;
		for(int i = 0;i < Line.Count;i ++)
		{
			if(Line[i] == P)
			{
				isClose = true;
				retropoint = i;
				break;
			}
		}
		Line.Add(P);
		
		if(isClose)
		{
			closeLine.Clear();
			// Copies from the first occurrence up to, but not including, the just-added repeat:
			// A,B,C then B gives closeLine B,C.
			for(int i = retropoint;i < Line.Count-1;i ++)
			{
				closeLine.Add(Line[i]);
			}
		}
	}

	public string GetFlag()
	{
		if(Line.Count > 0)
			return Line[Line.Count-1];
		else
			return string.Empty;
	}
	public string GetLastFlag()
	{
		if(Line.Count > 1)
			return Line[Line.Count-2];
		else
			return string.Empty;
	}

	public int GetKeyIndex(string key)
	{
		for(int i = 0; i < Line.Count;i++)
		{
			if(Line[i] == key)
			{
				return i;
			}
		}
		return -1;
	}
}
