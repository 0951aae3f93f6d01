/*
 * String keys naming individual local position and rotation components, plus a marker for an empty
 * field. The class holds only constants and computes nothing.
 */
using System;

public class LSConst
{
	public const String LOCALPOS_X = "localPosition.x";

	public const String LOCALPOS_Y = "localPosition.y";

	public const String LOCALPOS_Z = "localPosition.z";

	public const String LOCALROT_X = "localRotation.x";

	public const String LOCALROT_Y = "localRotation.y";

	public const String LOCALROT_Z = "localRotation.z";

	public const String LOCALROT_W = "localRotation.w";

	public const String NULL_FIELD = "[]";
}
