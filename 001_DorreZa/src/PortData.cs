/*
 * MonoBehaviour holding two Data records, portData and lampData.
 */
using UnityEngine;
using DorreZa.Net;

//类继承MonoBehaviour
public class PortData : MonoBehaviour {

	public Data portData;//定义一个数据类
	public Data lampData;//定义一个数据类
	public PortData()
    {

    }
}
