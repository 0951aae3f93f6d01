using UnityEngine;
using DorreZa.Net;

public class FurniturePort : MonoBehaviour {

	/// <summary>
	/// Gets or sets the port data.
	/// </summary>
	/// <value>The port data.</value>
	public Data portData { get; set;}

	/// <summary>
	/// Equal the specified data.
	/// </summary>
	/// <param name="data">Data.</param>
	public bool Equal(Data data)
	{
		if(portData.gwID!=data.gwID)
		{
			return false;
		}
		if(portData.device_childId!=data.device_childId)
		{
			return false;
		}

		if(portData.epType!=data.epType)
		{
			return false;
		}

		if(portData.ep!=data.ep)
		{
			return false;
		}
		return true;
	}
}
