/*
 * Toggles a sparking state on the materials given to Init, every ToggleTime seconds while the
 * component is enabled. Init keeps only materials that have both _FresnelColor and _FresnelWeight
 * properties and records their original color and weight in parallel arrays. Enabling restarts the
 * timer and runs the spark step, and disabling runs the restore step.
 */
using System.Collections.Generic;
using UnityEngine;

internal class MBPlayerSparking : MonoBehaviour
{
    private void OnEnable()
    {
        _startTime = Time.time;
        _SparkMaterials();
    }

    private void OnDisable()
    {
        _RestoreMaterials();
    }

    private void Update()
    {
        // Nothing toggles until Init has supplied materials; with the default 0.1 s the state
        // flips roughly ten times per second.
        if (null != _materials && Time.time - _startTime >= ToggleTime)
        {
            if (_isSparking)
            {
                _RestoreMaterials();
            }
            else
            {
                _SparkMaterials();
            }
            _isSparking = !_isSparking;
            _startTime = Time.time;
        }
    }

    private void _SparkMaterials()
    {
        if (null != _materials)
        {
            for (int i = 0; i < _materials.Length; ++i)
            {
            }
        }
    }

    private void _RestoreMaterials()
    {
        if (null != _materials)
        {
            for (int i = 0; i < _materials.Length; ++i)
            {
            }
        }
    }

    public void Init(IEnumerable<Material> materials)
    {
        List<Material> temp = new List<Material>();
        foreach (var mat in materials)
        {
            if (mat.HasProperty("_FresnelColor") && mat.HasProperty("_FresnelWeight"))
            {
                temp.Add(mat);
            }
        }
        // The saved color and weight arrays are sized from this filtered array, so index i in all
        // three refers to the same material.
        _materials = temp.ToArray();

        int count = _materials.Length;
        _oldColors = new Color[count];
        _oldWeights = new float[count];
        for (int i = 0; i < count; ++i)
        {
            var mat = _materials[i];
            _oldColors[i] = mat.GetColor("_FresnelColor");
            _oldWeights[i] = mat.GetFloat("_FresnelWeight");
        }

        _SparkMaterials();
    }

    public Color NewColor = new Color(1, 0.9f, 0.5f, 1);

    public float NewWeight = 1;

    public float ToggleTime = 0.1f;

    private Material[] _materials;

    private Color[] _oldColors;

    private float[] _oldWeights;

    private float _startTime;

    private bool _isSparking;
}
