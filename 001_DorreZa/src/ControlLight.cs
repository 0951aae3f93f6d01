/*
 * Applies incoming switch, brightness and colour values to a lamp made of a Light, a particle glow
 * and an emissive mesh material. Start swaps the particle shader and finds the lamp material on
 * the mesh by name. The port_contro methods then scale light intensity and particle size from
 * rawValue, while SetlampsMaterial maps brightness to an emission grey.
 */
using UnityEngine;
using DorreZa.Message;

public class ControlLight : MonoBehaviour {

    public Light light;//灯的光影组件
    public ParticleSystem particle;//灯下光影特效

    public MeshRenderer lampsMeshRenderer;
    public Material lampsMaterial;  //灯本身需要改变颜色的材质
    public Material particleMaterial;//特效的材质


    public Color rawColor;
    public float rawValue;

    public Color colorcc;
    public float ccc;
    // Use this for initialization
    void Start () {

        Renderer meshRen = particle.gameObject.GetComponent<Renderer>();

        particleMaterial = meshRen.material;//获取特效的材质

        particleMaterial.shader = Shader.Find("Particles/Additive (Soft)");//修改特效的shader
        
        var mats = lampsMeshRenderer.materials;
      
        for (int i = 0; i < mats.Length; i++)
        {

            // The last material whose name contains this object's name wins; if none matches,
            // lampsMaterial keeps whatever was assigned in the Inspector.
            if (mats[i].name.Contains(gameObject.name))
            {
                
                lampsMaterial = lampsMeshRenderer.sharedMaterials[i];
                
            }
        }
		
	}

    public void port_contro_color(Color color)
    {
       
            light.color = color;
            particle.startColor = color;
    }

    public void port_contro_value(float value)
    {
       
            light.intensity = value * rawValue;
            particle.startSize = value * rawValue;
            SetlampsMaterial(value);
      
    }
    /// <summary>
    /// This resets intensity, size and colour to their raw values, so callers must apply brightness
    /// and colour after it.
    /// </summary>
    public void port_contro_powerswitch(bool ispowerswitch)
    {

        
            light.gameObject.active = ispowerswitch;
            particle.gameObject.active = ispowerswitch;
            light.intensity = rawValue;
            particle.startSize = rawValue;
           
            light.color = rawColor;
            particle.startColor = rawColor;
      
    }

    public void SetlampsMaterial(float value)
    {

        if(value > 1)
        {
            value = 1;
        }

        Debug.Log( value);
        // After clamping, brightness 1 gives emission grey 0.5 and brightness 0.4 gives 0.2, so
        // the emission never goes past half white.
        ccc = value / 2;
        Color col;
        if (value == 0)
        {
            col = new Color(0.1f, 0.1f, 0.1f);//不主动关灯的话0灯也是白色
        }
        else
        {
            col = Color.Lerp(Color.black, Color.white, ccc);
        }
        colorcc = col;
        if (lampsMaterial == null)
        {
            Debug.Log(gameObject.name);
        }
        else
        {
            lampsMaterial.SetColor("_EmissionColor", col);
        }
       
        // Writes lampsMaterial back into each matching shared slot of this object's own renderer,
        // which must carry a MeshRenderer.
        MeshRenderer meshRen = gameObject.GetComponent<MeshRenderer>();
        var mats = meshRen.materials;
        var shared = meshRen.sharedMaterials;
        for (int i = 0; i < mats.Length; i++)
        {
            if (mats[i].name.Contains(gameObject.name))
            {
                shared[i] = lampsMaterial;
            }
        }
        meshRen.sharedMaterials = shared;
    }
}
