/*
 * Flashes the emission of every skinned renderer under this object. Flash starts a pulse that
 * DoFlash ramps from changeColor*min up to changeColor*max over the first half of duration, then
 * back down over the second half. Stop then restores the emission colors saved in Start. Start
 * must run before Flash, since it fills the renderer and color arrays.
 */
using UnityEngine;

public class MaterialEmission : MonoBehaviour
{
    public SkinnedMeshRenderer[] materials;
    public Color changeColor = Color.red;
    public Color[] originColors;
    public float min;
    public float max;
    Color start;
    Color end;
    public float timeCount;
    public float duration = 0.5f;
    public float halfTime;
    public bool isInSlash;

    void Start()
    {
        materials = GetComponentsInChildren<SkinnedMeshRenderer>();
        originColors = new Color[materials.Length];
        start = changeColor * min;
        end = changeColor*max;
        halfTime = duration / 2;

        for (int i = 0; i < materials.Length; i++)
        {
            originColors[i] = materials[i].material.GetColor("_EmissionColor");

            materials[i].material.EnableKeyword("_EMISSION");
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
            Flash();
        if (isInSlash)
            DoFlash();
    }
    public void Flash()
    {
        if (isInSlash)
            return;
        timeCount = 0;
        // Recomputed here so a duration changed after Start takes effect. A duration of 0 makes
        // the first DoFlash call Stop at once.
        halfTime = duration / 2;
        for (int i = 0; i < materials.Length; i++)
        {
            materials[i].material.SetColor("_EmissionColor", start);
        }
        isInSlash = true;
    }
    void DoFlash()
    {
        timeCount += Time.deltaTime;
        if (timeCount < halfTime)
        {
            // Example: min 0, max 2 and duration 0.5 give halfTime 0.25. At t = 0.125 the factor
            // is 1; it peaks at 2 at 0.25 and is back to 1 at 0.375.
            Color co = changeColor * (min + (max - min) * (timeCount / halfTime));
            // The multiplication scaled alpha as well, so it is reset to changeColor's.
            co.a = changeColor.a;
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].material.SetColor("_EmissionColor", co);
            }
        }
        else if (timeCount >= halfTime && timeCount < duration)
        {
            Color co = changeColor * (max - (max - min) * (timeCount - halfTime) / halfTime);
            co.a = changeColor.a;
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].material.SetColor("_EmissionColor", co);
            }
        }
        else
        {
            Stop();
        }
    }

    public void Stop()
    {
        for (int i = 0; i < materials.Length; i++)
        {
            materials[i].material.SetColor("_EmissionColor", originColors[i]);
        }
        timeCount = 0;
        isInSlash = false;
    }
}
