/*
 * Plain data holder for one placed item. Only the first constructor's arguments and an empty Label
 * are set, and every other property keeps its default.
 */
using UnityEngine;


namespace DorreZa.Net
{
	public class ItemData
	{
		public ItemData(int type, string name,Vector2 pos){
			this.modelType = type;
			this.name = name;
			this.Pos2D = pos;
			this.Label = string.Empty;
		}

		/// <summary>
		/// The parameterless form gives type 0, an empty name and the origin position.
		/// </summary>
		public ItemData () : this (0 , string.Empty, Vector2.zero) {
			
		}
		public int modelType{ get; set;}
		public int deviceType{ get; set;}
		public string name{ get; set;}
		public Vector2 Pos2D{ get; set;}
		public float Angle{ get; set;}
		public string Label{ get; set;}
		public bool canPut{ get; set;}
		public float Pos3D_Y{ get; set;}
		public int siblingIndex{get;set;}
		public Vector3 modelScale{get;set;}
		public bool isStick{get;set;}
		public bool isDoor{get;set;}
		public bool isLock{ get; set;}
		public Data portData{ get; set;}
		public string deviceConfigid{ get; set;}
		public Data powerLightData{ get; set;}
	}
}
