/*
 * Caches one material per shader name. Get builds the material on first request and returns the
 * same instance afterwards. Dispose destroys every cached material and empties the cache, so later
 * calls build fresh ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    // Small helper to store custom materials used in post-processing
    // The factory is currently able to handle one material instance per type
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);
                if (shader == null)
                {
                    // A name Shader.Find cannot resolve throws instead of caching a null material.
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }

                // The name keeps only the text after the last slash, e.g. "A/B/C" becomes "PostFX
                // - C", and a name without a slash stays whole since LastIndexOf gives -1.
                // DontSave keeps the material out of saved scenes.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
					hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            // Each material is destroyed before the dictionary is cleared.
            foreach (var material in m_Materials.Values)
                GraphicsUtils.Destroy(material);

            m_Materials.Clear();
        }
    }
}
