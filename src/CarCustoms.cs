/*
 * Switches the car body's shader between diffuse, outline and a brief hit flash, and forwards main
 * and side weapon choices to CarWeapon. Start looks up the three shaders by name, so the shader
 * methods rely on Start having run.
 */
using UnityEngine;
using System.Collections;

public class CarCustoms : MonoBehaviour
{

    [SerializeField]
    private CarWeapon carWeapon;
    [SerializeField]
    private Renderer carRenderer;

    private CarManager carManager;

    private Shader DiffuseShader;
    private Shader OutlineShader;
    private Shader hitShader;

    private Renderer mainWeaponRenderer;

    private Renderer sideWeaponRenderer;

    void Start()
    {
        carManager = CarManager.Instance;
        DiffuseShader = Shader.Find("Mobile/Diffuse");
        OutlineShader = Shader.Find("Outlined/Silhouetted Diffuse");
        hitShader = Shader.Find("Unlit/Color");
    }

    public void SetWeapon(DamageType type)
    {
        carWeapon.ChangeWeapon(type);
    }

    public void SetSideWeapon(SideWeaponType type)
    {
        carWeapon.ChangeSideArm(type);
    }

    public void SetWheelWeapon(WheelWeaponType type)
    {
    }

    public void ToggleOutlineShader(bool toggle)
    {
        if (toggle)
            carRenderer.material.shader = OutlineShader;
        else
            carRenderer.material.shader = DiffuseShader;
    }

    // Gets Main Renderer
    public Renderer CarRenderer
    {
        get { return carRenderer;  }
    }

    // Call Shader Function for coroutine
    public void ApplyHitShader()
    {
        // The coroutine is started by its name, so this string must match HitShaderIenum exactly
        // or the flash never runs.
        StartCoroutine("HitShaderIenum");
    }

    // Shader Effect of Hit
    IEnumerator HitShaderIenum()
    {
        int frames = 5;

        carRenderer.material.shader = hitShader;

        for (int i = 0; i < frames; i++)
        {
            yield return Yielders.EndOfFrame;
        }

        // Restores diffuse rather than outline, so an outline set before the hit is gone after the
        // five frames.
        carRenderer.material.shader = DiffuseShader;
    }
}
