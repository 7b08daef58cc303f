/*
 * Recolors six particle systems by giving each a new color-over-lifetime gradient built from three
 * base-and-darker color pairs, with pair 0 driving systems 0 and 1, pair 1 driving 2 and 3, and
 * pair 2 driving 4 and 5. Each call replaces the gradients set by earlier calls.
 */
using UnityEngine;

public class MagicCharge : MonoBehaviour
{
    /// <summary>
    /// updateMagicCharge reads all six, so each must be assigned before it runs.
    /// </summary>
    public ParticleSystem parentParticle_0;
    public ParticleSystem parentParticle_1;
    public ParticleSystem parentParticle_2;
    public ParticleSystem parentParticle_3;
    public ParticleSystem parentParticle_4;
    public ParticleSystem parentParticle_5;

    public void updateMagicCharge(Color color_0, Color darkerColor_0, Color color_1, Color darkerColor_1, Color color_2, Color darkerColor_2)
    {
        #region first

        // The module is a struct, but its setters write through to the particle system, so
        // enabling it and assigning color here take effect without reassigning the module.
        ParticleSystem.ColorOverLifetimeModule colorModule_0 = parentParticle_0.colorOverLifetime;
        colorModule_0.enabled = true;

        Gradient gradient_0 = new Gradient();
        // Keys use normalized lifetime from 0 to 1 and blend linearly: alpha climbs from 0 to 1 by
        // 0.52, holds to 0.74, then falls to 0, so at 0.26 a particle is about half transparent.
        gradient_0.SetKeys(new GradientColorKey[] { new GradientColorKey(color_0, 0.0f), new GradientColorKey(darkerColor_0, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f), new GradientAlphaKey(1.0f, 0.52f), new GradientAlphaKey(1.0f, 0.74f), new GradientAlphaKey(0.0f, 1.0f) });
        colorModule_0.color = gradient_0;

        ParticleSystem.ColorOverLifetimeModule colorModule_1 = parentParticle_1.colorOverLifetime;
        colorModule_1.enabled = true;

        Gradient gradient_1 = new Gradient();
        // This system keeps the base-to-darker color shift but fades alpha evenly from 1 to 0,
        // reaching 0.5 at mid-life.
        gradient_1.SetKeys(new GradientColorKey[] { new GradientColorKey(color_0, 0.0f), new GradientColorKey(darkerColor_0, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(0.0f, 1.0f) });
        colorModule_1.color = gradient_1;

        #endregion

        #region second

        ParticleSystem.ColorOverLifetimeModule colorModule_2 = parentParticle_2.colorOverLifetime;
        colorModule_2.enabled = true;

        Gradient gradient_2 = new Gradient();
        gradient_2.SetKeys(new GradientColorKey[] { new GradientColorKey(color_1, 0.0f), new GradientColorKey(darkerColor_1, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f), new GradientAlphaKey(1.0f, 0.52f), new GradientAlphaKey(1.0f, 0.74f), new GradientAlphaKey(0.0f, 1.0f) });
        colorModule_2.color = gradient_2;

        ParticleSystem.ColorOverLifetimeModule colorModule_3 = parentParticle_3.colorOverLifetime;
        colorModule_3.enabled = true;

        Gradient gradient_3 = new Gradient();
        // Both color keys are darkerColor_1, so the color stays constant; alpha holds at 1 until
        // 0.45, then fades, reaching 0.5 at about 0.725.
        gradient_3.SetKeys(new GradientColorKey[] { new GradientColorKey(darkerColor_1, 0.0f), new GradientColorKey(darkerColor_1, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(1.0f, 0.45f), new GradientAlphaKey(0.0f, 1.0f) });
        colorModule_3.color = gradient_3;
        #endregion

        #region Third

        ParticleSystem.ColorOverLifetimeModule colorModule_4 = parentParticle_4.colorOverLifetime;
        colorModule_4.enabled = true;

        Gradient gradient_4 = new Gradient();
        gradient_4.SetKeys(new GradientColorKey[] { new GradientColorKey(color_2, 0.0f), new GradientColorKey(darkerColor_2, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f), new GradientAlphaKey(1.0f, 0.52f), new GradientAlphaKey(1.0f, 0.74f), new GradientAlphaKey(0.0f, 1.0f) });
        colorModule_4.color = gradient_4;

        ParticleSystem.ColorOverLifetimeModule colorModule_5 = parentParticle_5.colorOverLifetime;
        colorModule_5.enabled = true;

        Gradient gradient_5 = new Gradient();
        // Same solid darker color and late fade as system 3, using the third pair.
        gradient_5.SetKeys(new GradientColorKey[] { new GradientColorKey(darkerColor_2, 0.0f), new GradientColorKey(darkerColor_2, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(1.0f, 0.45f), new GradientAlphaKey(0.0f, 1.0f) });
        colorModule_5.color = gradient_5;
        #endregion
    } 
}
