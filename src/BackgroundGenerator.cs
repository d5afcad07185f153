/*
 * Keeps three parallax background layers (b0, l0, l2) filled with pooled sections that tile from
 * left to right. Reset returns every live section to BackgroundPool and lays three fresh sections
 * per layer, starting at the starting point. In each in-game frame, Update shifts the sections by
 * the camera's movement scaled by their speed and sets their height from the camera. It then swaps
 * any section that has scrolled past the left edge for a new one placed after the rightmost
 * section of the same layer. The sections list is the single record of what is on screen, and
 * every one of these steps reads or changes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundGenerator : MonoBehaviour
{

	public static BackgroundGenerator instance;

	public Transform b0Root;
	public Transform l0Root;
	public Transform l2Root;

	public float B0Speed;
	public float L0Speed;
	public float L2Speed;

	public float B0heightSpeed;
	public float L0heightSpeed;
	public float L2heightSpeed;

	public Camera mainCamera;

	public Scenery currentScene;

	/// <summary>
	/// Holds every active section across all three layers; only sections in this list are moved and
	/// culled by Update and searched by GetLastSection.
	/// </summary>
	public List<BackgroundSection> sections = new List<BackgroundSection>();

	void Awake()
	{
		BackgroundGenerator.instance = this;
	}

	public void Reset()
	{
		// remove all sections
		List<BackgroundSection> removeList = new List<BackgroundSection>(this.sections);
		foreach (BackgroundSection section in removeList)
		{
			BackgroundPool.instance.ReturnPiece(section);
		}
		this.sections = new List<BackgroundSection>();
        // Reset always restarts on beach scenery, and every replacement piece laid later draws
        // from currentScene.
        currentScene = Scenery.beach;
        
        float xPos = GameManager.instance.startingPoint.transform.position.x;

		// Each layer starts from the same x, so all three layers line up at the starting point.
		float xPosSave = xPos;

		for (int i = 0; i < 3; i++)
		{
			BackgroundSection bSection = BackgroundPool.instance.GetPiece(currentScene, SceneryLayer.b0);
			bSection.transform.parent = b0Root;
			bSection.speed = B0Speed;
			bSection.ySpeed = B0heightSpeed;
			bSection.transform.position = new Vector3(xPos, b0Root.position.y, b0Root.transform.position.z);
			bSection.transform.localEulerAngles = Vector3.zero;
			sections.Add(bSection);
			// Steps by 99.9% of the width so neighbours overlap slightly and leave no seam; a
			// 20-unit-wide piece puts the next one 19.98 units further right.
			xPos += bSection.bounds.size.x * 0.999f;
		}

		xPos = xPosSave;

		for (int i = 0; i < 3; i++)
		{
			BackgroundSection bSection = BackgroundPool.instance.GetPiece(currentScene, SceneryLayer.l0);
			bSection.transform.parent = l0Root;
			bSection.speed = L0Speed;
			bSection.ySpeed = L0heightSpeed;
			bSection.transform.position = new Vector3(xPos, l0Root.position.y, l0Root.transform.position.z);
			bSection.transform.localEulerAngles = Vector3.zero;
			sections.Add(bSection);
			xPos += bSection.bounds.size.x * 0.999f;
		}

		xPos = xPosSave;

		for (int i = 0; i < 3; i++)
		{
			BackgroundSection bSection = BackgroundPool.instance.GetPiece(currentScene, SceneryLayer.l2);
			bSection.transform.parent = l2Root;
			bSection.speed = L2Speed;
			bSection.ySpeed = L2heightSpeed;
			bSection.transform.position = new Vector3(xPos, l2Root.position.y, l2Root.transform.position.z);
			bSection.transform.localEulerAngles = Vector3.zero;
			sections.Add(bSection);
			xPos += bSection.bounds.size.x * 0.999f;
		}
	}

	/// <summary>
	/// Moves every section by the same offset, shifting the whole background without changing the
	/// spacing between pieces.
	/// </summary>
	public void Translate(Vector3 delta)
	{
		foreach (BackgroundSection section in sections)
		{
			section.transform.Translate(delta);
		}
	}

	void Update()
	{
		if (GameManager.instance && GameManager.instance.gameState == GameState.inGame)
		{
			float deltaYCamera = mainCamera.transform.position.y -
				GameManager.instance.startingPoint.position.y;
			// Limits how far the camera's rise above the start can displace the layers to 60 units
			// either way.
			deltaYCamera = Mathf.Clamp(deltaYCamera, -60, 60);

			Vector3 cameraDelta = CameraFollow.instance.delta;
			for (int i = 0; i < sections.Count; i++)
			{
				Vector3 localPos = sections[i].transform.localPosition;
				// Parallax step: a speed of 0.5 moves the piece half as far on x as the camera
				// moved this frame.
				localPos.x += cameraDelta.x * sections[i].speed;
				// Height follows the camera, lowered by the clamped rise times ySpeed; a camera 30
				// above the start with ySpeed 0.5 puts the piece at camera y minus 15.
				localPos.y = mainCamera.transform.position.y - deltaYCamera * sections[i].ySpeed;
				sections[i].transform.localPosition = localPos;
			}
		}

		List<BackgroundSection> sectionsToRemove = null;
		Bounds bounds = mainCamera.OrthographicBounds();
		for (int i = 0; i < sections.Count; i++)
		{
			BackgroundSection curSection = sections[i];
			Vector3 sectionPosition = curSection.transform.position;
			// Adds half the piece's width to its x; once even that point is left of the camera's
			// left edge, the section is culled.
			sectionPosition.x += curSection.bounds.extents.x;
			if (sectionPosition.x < bounds.min.x)
			{
				if (sectionsToRemove == null)
				{
					sectionsToRemove = new List<BackgroundSection>();
				}
				sectionsToRemove.Add(curSection);
			}
		}

		if (sectionsToRemove != null)
		{
			for (int i = 0; i < sectionsToRemove.Count; i++)
			{
				BackgroundSection section = sectionsToRemove[i];
				BackgroundPool.instance.ReturnPiece(section);
				// Removal comes before LayPiece so that GetLastSection cannot pick this piece,
				// whose position ReturnPiece has just reset to its pool spot.
				sections.Remove(section); // okay it's O(N^2) with every piece being O(N) removal, but it's only while generating and tiny tiny list, so who cares
				// Each culled piece gets exactly one replacement in its own layer, so each layer
				// keeps its piece count.
				LayPiece(currentScene, section.sceneryLayer);
			}
		}
	}

	/// <summary>
	/// Draws a random piece for the layer and places it just past the rightmost piece of that
	/// layer, using that layer's root, speeds and depth; the l2 branch also sets it 4 units below
	/// l2Root.
	/// </summary>
	private void LayPiece(Scenery scenery, SceneryLayer _layer)
	{
		BackgroundSection nextSection = BackgroundPool.instance.GetPiece(scenery, _layer);

		BackgroundSection lastSection = GetLastSection(_layer);
		float newPosX = lastSection.transform.position.x + lastSection.bounds.size.x * 0.999f;

		if (_layer == SceneryLayer.b0)
		{
			nextSection.transform.parent = b0Root;
			nextSection.speed = B0Speed;
			nextSection.ySpeed = B0heightSpeed;
			nextSection.transform.position = new Vector3(newPosX, b0Root.position.y, b0Root.transform.position.z);
		}
		else if (_layer == SceneryLayer.l0)
		{
			nextSection.transform.parent = l0Root;
			nextSection.speed = L0Speed;
			nextSection.ySpeed = L0heightSpeed;
			nextSection.transform.position = new Vector3(newPosX, l0Root.position.y, l0Root.transform.position.z);
		}
		else if (_layer == SceneryLayer.l2)
		{
			nextSection.transform.parent = l2Root;
			nextSection.speed = L2Speed;
			nextSection.ySpeed = L2heightSpeed;
			nextSection.transform.position = new Vector3(newPosX, l2Root.position.y - 4, l2Root.transform.position.z);
		}

		nextSection.transform.localEulerAngles = Vector3.zero;

		sections.Add(nextSection);
	}

	/// <summary>
	/// Filters the sections to this layer, sorts them by world x from largest to smallest and
	/// returns the first one; the layer must have at least one section in the list, because
	/// indexing an empty result throws.
	/// </summary>
	private BackgroundSection GetLastSection(SceneryLayer _layer)
	{
		List<BackgroundSection> layerSections = new List<BackgroundSection>();
		foreach (BackgroundSection section in sections)
		{
			if (section.sceneryLayer == _layer)
			{
				layerSections.Add(section);
			}
		}

		layerSections.Sort((thisItem, otherItem) => otherItem.transform.position.x.CompareTo(thisItem.transform.position.x));

		return layerSections[0];
	}
}
