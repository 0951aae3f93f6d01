/*
 * Plain holder of angle, scale, style and path; path starts out null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DorreZa.Net
{
	public class MeshData 
	{
		public MeshData ()
		{
		}
		public float angel{ get; set;}
		public float scale{ get; set;}
		public int  style{ get; set;}
		public List<string> path{get; set;}
	}
}
