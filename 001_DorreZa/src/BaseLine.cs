/*
 * Models an undirected segment between two point keys with a group number. It is used to test for
 * shared endpoints and to step from a point to the next segment, and the ConnectionPoint methods
 * write the far end into the returned line's tagKey.
 */
using UnityEngine;
using DorreZa.Utils;

class BaseLine
{
	public string p1;
	public string p2;
	public int lineGroup;
	public string tagKey;
	public string startKey;
	public Staff m_Staff{get;set;}

	public string lineName
	{
		get{return p1+p2;}
	}
	public BaseLine(string point1, string point2 ,int group)
	{
		p1 =point1;
		p2 =point2;
		lineGroup = group;
	}

	public void SetLine(string point1, string point2 ,int group)
	{
		p1 =point1;
		p2 =point2;
		lineGroup = group;
	}

	public BaseLine(): this(string.Empty,string.Empty,0){}

	/// <summary>
	/// Any point other than p1 yields p1, including a point that is not on the line.
	/// </summary>
	public string OtherPoint(string curPoint)
	{
		if(curPoint == p1)
			return p2;
		else
			return p1;
	}

	public bool Equals(BaseLine other)
	{
		return (p1 == other.p2 && p2 == other.p1) || (p1 == other.p1 && p2 == other.p2);
	}

	public bool Connection(BaseLine other)
	{
		// True only when the lines share one endpoint but are not the same segment: A-B with B-C
		// is true, A-B with B-A is false.
		return p1 == other.p2 && p2 != other.p1||
			p1 != other.p2 && p2 == other.p1||
			p1 == other.p1 && p2 != other.p2 ||
				p1 != other.p1 && p2 == other.p2;
	}

	public BaseLine ConnectionPoint(string point ,BaseLine other)
	{
		if(other.lineGroup != 0)
			return null;
		if(!Equals(other))
		{
			if(other.p1 == point)
			{
				other.tagKey = other.p2;
				return other;
			}
			else if(other.p2 == point)
			{
				other.tagKey = other.p1;
				return other;
			}
		}
		return null;
	}

	public BaseLine ConnectionPoint_HaveSelf(string point ,BaseLine other)
	{
		if(other.p1 == point)
		{
			other.tagKey = other.p2;
			return other;
		}
		else if(other.p2 == point)
		{
			other.tagKey = other.p1;
			return other;
		}
		return null;
	}

	public bool HavePoint(string P)
	{
		if(p1 == P || p2 == P)
			return true;
		else
			return false;
	}
}
