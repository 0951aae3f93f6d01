/*
 * An exception that stores its text in errInfo, leaving the base Message unset.
 */
using UnityEngine;
using System;

public class NotFoundException : Exception
{
	public string errInfo = string.Empty;
	public NotFoundException(string msg)
	{
		this.errInfo = msg;	
	}
}
