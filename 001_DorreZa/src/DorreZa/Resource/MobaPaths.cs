/*
 * Holds hero prefab folder paths in three forms: relative to Resources, relative to Assets, and
 * from the project root.
 */
using UnityEngine;

namespace DorreZa.Resource
{
	public class MobaPaths
	{
		public const string HEROES_RES_PATH = "Prefab/Actor/Hero/";
		public const string HEROES_PATH_NOASSET = "Resources/Prefab/Actor/Hero/";
		public const string HEROES_ASSET_PATH = "Assets/Resources/Prefab/Actor/Hero/";
	}
}
