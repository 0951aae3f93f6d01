/*
 * Loads assets from Unity Resources by DataType. The single-asset loader builds a path from a
 * category folder plus args[0], and the multi-asset loader builds one from two arguments. Types
 * without a case return null.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using DorreZa.Core.Enums;

/// <summary>
/// 常用工具类，提供目的方法实现功能
/// </summary>
public class MyTools
{
    /// <summary>
    /// 初始化一些工具类
    /// </summary>	
    public static void Init()
    {
    }

    /// <summary>
    /// For the five menu types the path is "MainMenuPrefabs/&lt;category&gt;/" plus args[0]. For
    /// example, Shop with "Coin" loads "MainMenuPrefabs/Shop/Coin". args must hold at least one
    /// element, or args[0] throws IndexOutOfRangeException.
    /// </summary>
    public static T LoadDataObject<T>(DataType type, params object[] args) where T : UnityEngine.Object
    {
        T obj = null;
        switch (type)
        {
            case DataType.MainMenu:
                // Resources.Load returns null when no asset of type T exists at the path, so a
                // null result can mean either an unsupported type or a missing asset.
                obj = Resources.Load<T>("MainMenuPrefabs/MainMenu/" + args[0]);
                return obj;
            case DataType.About:
                obj = Resources.Load<T>("MainMenuPrefabs/About/" + args[0]);
                return obj;
            case DataType.Shop:
                obj = Resources.Load<T>("MainMenuPrefabs/Shop/" + args[0]);
                return obj;
            case DataType.Prop:
                obj = Resources.Load<T>("MainMenuPrefabs/Prop/" + args[0]);
                return obj;
            case DataType.GameSettings:
                obj = Resources.Load<T>("MainMenuPrefabs/GameSettings/" + args[0]);
                return obj;
            default:
                return null;
        }
    }


    public static T[] LoadAllDataObject<T>(DataType type, params object[] args) where T : UnityEngine.Object
    {
        T[] objs = null;
        switch (type)
        {
            // Called with ("Fire", "Hit"), this loads every T under "Effect/Fire/Hit". Fewer than
            // two args throws at args[1].
            case DataType.Effect:
                //加载特效，需要两个参数，分类的名称 和 特效的类型
                objs = Resources.LoadAll<T>("Effect/" + args[0] + "/" + args[1]);
                return objs;
            // Only Effect is handled; every other DataType returns null instead of an empty array.
            default:
                return null;
        }

    }
}
