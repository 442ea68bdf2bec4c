using System;
using UnityEngine;

/// <summary>
/// Use this class to control the ghost holo shader
/// </summary>
public class DissolveShaderController:MonoBehaviour
{
	//This values can be tweak to config the shader to you like
	//_-----------------------DEFAULT VALUES-------------------------_
	public Color _defaultHoloColor = new Color(0.98f,1f,0f,1);
	public Color _defaultRimColor = new Color(1f,0.55f,0f,1);
	public float _defaultRimPower = 1.0f;
	public float _defaultSliceAmount;
	public float _defaultReflectPower;
	//_--------------------------------------------------------------_

	public bool startDieing;
	public float DISSOLVE_SPEED = 1.0f;
	public bool fadeIn = true; //switch from dissolve to fade in
	public GameObject[] meshes ;//Array of all the meshes that form your Ghost Holograms

	void Start()
	{
		// Low-end devices get the plain shader and this component is disabled, so Update never
		// drives the dissolve there.
		if(!TSUtils.IsHighEndDevice())
		{
			ResetShaderConfig();
			enabled = false;
		}
	}
	public void ResetShaderConfig()
	{
		if(meshes != null)
		{
			foreach(var mesh in meshes)
			{
				var _renderer = mesh.renderer;
				_renderer.material.shader = Shader.Find("Mobile/Diffuse"); //Set the normal shader
			}
		}
		startDieing = false;
	}
	void Update()
	{
		if(startDieing)
		{
			// Progress only grows while at or below 1, so it can overshoot by one frame's step;
			// with DISSOLVE_SPEED 1 the effect takes about one second.
			if(_defaultSliceAmount<= 1)_defaultSliceAmount += DISSOLVE_SPEED * Time.deltaTime;
			UpdateShaderAttributes();

			// Fade-in ends by restoring the plain shader. A dissolve keeps pushing attributes
			// every frame with progress held near 1.
			if(fadeIn && _defaultSliceAmount >= 1) ResetShaderConfig();
		}
	}

	public void StarDissolveEffect()
	{
		//Reset Default values before starting the dissolve
		_defaultHoloColor = new Color(0.98f,1f,0f,1);
		_defaultRimColor = new Color(1f,0.55f,0f,1);
		_defaultRimPower = 1.0f;
		_defaultSliceAmount = 0.0f;
		_defaultReflectPower = 0.0f;

		//Check for all the meshes and give change his material to the DISSOLVE shader
		foreach(var mesh in meshes)
		{
			var _renderer = mesh.renderer;
			_renderer.material.shader = Shader.Find("Custom/DissolveForceField");
		}

		startDieing = true;
	}

	void UpdateShaderAttributes()
	{
		foreach(var mesh in meshes)
		{

			var _renderer = mesh.renderer;
			//Update shader with new Attributes
			_renderer.material.SetColor("_HoloColor", _defaultHoloColor);
			_renderer.material.SetColor("_RimColor",_defaultRimColor);
			_renderer.material.SetFloat("_RimPower", _defaultRimPower);
			// Fade-in sends the inverted progress, so the slice runs from 1 down to 0.
			if(fadeIn)_renderer.material.SetFloat ("_SliceAmount", 1 -  _defaultSliceAmount);//Use this value to control the progress of the Dissolve
			else _renderer.material.SetFloat ("_SliceAmount", _defaultSliceAmount);//Use this value to control the progress of the Dissolve

			_renderer.material.SetFloat("_ReflectPower",_defaultReflectPower);

		}
	}



}
