/*
 * Static string names for furniture and room categories. Each value matches its field name, except
 * BATHTOILET, whose value is "Bath&Toilet". The fields are not readonly, so their values can be
 * reassigned at runtime.
 */
using UnityEngine;

namespace DorreZa.DW
{
 //这是装载常量的类

    public class MyStrings : MonoBehaviour {
        public static string TEATABLE = "TeaTable";
        public static string KITCHEN = "Kitchen";
        public static string WINDOW = "Window";
        public static string CURTAIN = "Curtain";
        public static string BED = "Bed";
        public static string BEDSIDETABLE = "BedsideTable";
        public static string LAMP = "Lamp";
        public static string STOOL = "Stool";
        public static string CABINET = "Cabinet";
        public static string ELECTRIC = "Electric";
        public static string DOOR = "Door";
        public static string SOFA = "Sofa";
        public static string ACCESORIES = "Accesories";
        public static string BATHTOILET = "Bath&Toilet";
        public static string CHAIR = "Chair";
        public static string PLANT = "Plant";
        public static string DESK = "Desk";

    }

}
