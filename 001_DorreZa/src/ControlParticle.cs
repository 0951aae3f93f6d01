using UnityEngine;

/// <summary>
/// Particles do not show up in UI due to Z value. ControlParticle class gets the target UI panel and assigns the UI panel's render queue
/// to the particle's material's render queue. Also sets the render queue of the child objects.
/// Note: It is best to leave the Y position of the Particle gameobject to a damp value (Ex: -50)
///       to avoid the renderer from colliding with the UI elements (especially the Text element).
/// </summary>
[ExecuteInEditMode]//可在编辑器模式下显示
public class ControlParticle : MonoBehaviour {

	#region Public member declarations.------------------------------------------------------------
    public UIWidget widget;
    public int rendererQOffset;//Offset the renderer queue. Value must be within -500 and 500.
    public bool runOnlyOnce;//To run the component content only once.
    #endregion

    #region Unity events.--------------------------------------------------------------------------
    /// <summary>
    /// Calling Update here applies the queue on the first frame. With runOnlyOnce in play mode this
    /// call disables the component, so the per-frame Update never runs.
    /// </summary>
    void Start() { Update(); }
    //每帧调用
    void Update()
    {
		Renderer controlledObjectRenderer = GetComponent<Renderer>();
        // UIWidget component is required to set the drwacall depth.
        if (widget == null)
            widget = GetComponent<UIWidget>();
        if(widget != null && widget.drawCall != null && controlledObjectRenderer != null)
        {
            //renderQueue:渲染队列 添加偏差值 
            int newRenderQ = widget.drawCall.renderQueue + rendererQOffset;
			// sharedMaterial changes the material itself, so every renderer using it gets this
			// queue. For example, a draw call queue of 3000 with an offset of 10 gives 3010.
			controlledObjectRenderer.sharedMaterial.renderQueue = newRenderQ;
            // Children are updated only when the queue is positive, and iterating transform
            // reaches direct children only.
            if (newRenderQ > 0)
            {
                // Set the render queue of the child objects too.
                foreach (Transform particle in transform)
                {
					Renderer childRenderer = particle.GetComponent<Renderer>();
					if (childRenderer != null)
						childRenderer.sharedMaterial.renderQueue = newRenderQ;
                }
            }
        }
        // Completely run this component content only once
        if (runOnlyOnce && Application.isPlaying)
        {
            // The component is disabled only in play mode, so in the editor the queue keeps being
            // reapplied.
            this.enabled = false;
        }
    }
    #endregion

}
