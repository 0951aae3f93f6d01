/*
 * Declares a view with fixed settings: base layer, not static, not full screen, normal camera, and
 * loaded from the non-asset-bundle prefab path "Panel" rather than from config. Init logs the game
 * object's name and caches the UIExampleView component from it. The open, close, handler and
 * update hooks do nothing, and Destroy only calls the base class.
 */
using System;
using UnityEngine;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
	public class ExampleView : BaseView<ExampleView>
	{
		UIExampleView mView;
		CoroutineManager mCoroutineManager = new CoroutineManager();
	
		// 层级 
		public override ViewLayer layerType
		{
			get
			{
				return ViewLayer.BaseLayer;
			}
		}
		
		// 是否是静态 
		public override bool IsStatic
		{
			get
			{
				return false;
			}
		}
		
		// 是否是全屏UI 
		public override bool IsFullUI
		{ 
			get
			{
				return false;
			}
		}
		
		// 是否是共享UI (如果为False，该界面内的对象，将要在场景切换时，被销毁)
		public override bool isDestroy
		{
			get
			{
				return true;
			}
		}
		
		// UI预设路径 
		public override string url
		{
			get
			{
				return "Panel";
			}
		}
	
		public override string viewName
		{
			// Returns the same string as url, so the prefab path and the view name are the same.
			get{ return "Panel"; }
		}
	
		// 是否是AssetBundle形式的Prefab,如果是，则使用GUIManager.CreateGUI(Type type,string viewName)创建界面;否则使用CreateGUI(string moduleName,string url)创建
		public override bool isAssetbundle
		{
			get
			{
				return false;
			}
		}
		
		// 是否通过配置文件的方式打开
		public override bool isLoadFromConfig
		{
			get
			{
				return false;
			}
		}
		
	
		// 摄像机类型
		public override ViewType viewType
		{
			get
			{
				return ViewType.NormalView;
			}
		}
		
	    protected override void Init ()
	    {
			ClientLogger.Info(" ==>" + gameObject.name + " Init");
			// GetComponent yields null when the prefab has no UIExampleView attached.
			mView = this.gameObject.GetComponent<UIExampleView>();
		}
		
	    protected override void HandleAfterOpenView ()
	    {
		}
		
	    protected override void HandleBeforeCloseView ()
	    {
			
		}
		
	    public override void RegisterUpdateHandler ()
	    {
			
		}
		
	    public override void CancelUpdateHandler ()
	    {
			
		}
		
	    public override void Update ()
	    {
			
		}
	
	    public override void Destroy()
        {
			base.Destroy();
		}

	}
}
