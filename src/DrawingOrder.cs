/*
 * Assigns a z position to a visual by drawing layer. Live layers take 1.5-unit bands starting at z
 * 5, and dead layers follow right after the 14 live bands. Successive calls for the same layer
 * rotate through four sub-slots inside its band, so objects on one layer get slightly different
 * depths. The per-layer rotation is static state shared by all callers, and isometry optionally
 * shifts local y in step with the sub-slot.
 */
using UnityEngine;

public class DrawingOrder
{
	const int Z_LIVE_LAYERS = 14;
	const int Z_DEAD_LAYERS = 12;

	const int Z_LIVE_LAST = Z_LIVE_LAYERS - 1;
	const int Z_DEAD_LAST = Z_DEAD_LAYERS - 1;

	const float Z_LAYER_WIDTH = 1.5f;
	const int Z_SUBLAYERS = 4;
	/// <summary>
	/// Each band is split into 1.5 / 4 = 0.375-unit steps.
	/// </summary>
	const float Z_OFFSET = Z_LAYER_WIDTH / Z_SUBLAYERS;

	const float Z_LIVE = 5f;
	const float Z_DEAD = 25f + 2.5f;

	const float isometryX = 0.1f;
	const float isometryY = 0.25f;
	const float isometryXLerp = 0.2f;
	const float isometryYLerp = 1.0f / 2.0f;

	static float[] liveLayers = new float[Z_LIVE_LAYERS];
	static float[] deadLayers = new float[Z_DEAD_LAYERS];

	static bool layersReady = false;

	public static void SetLayer(Transform visual, int layer, bool live, bool isometry = false)
	{
		if (!layersReady)
		{
			for (int i = 0; i < Z_LIVE_LAYERS; i++)
			{
				liveLayers[i] = 0.0f;
			}
			for (int i = 0; i < Z_DEAD_LAYERS; i++)
			{
				deadLayers[i] = 0.0f;
			}
			layersReady = true;
		}
		if (live)
		{
			// An out-of-range layer leaves the transform and the rotation state untouched.
			if (layer < Z_LIVE_LAYERS && layer > -1)
			{
				Vector3 position = visual.position;
				// Example: live layer 2 at offset 0.375 gets z = 0.375 + 2 * 1.5 + 5 = 8.375.
				position.z = liveLayers[layer] + layer * Z_LAYER_WIDTH + Z_LIVE;
				visual.position = position;
				if (isometry)
				{
					position = visual.localPosition;
					float o = liveLayers[layer] / Z_LAYER_WIDTH;
					position.y = -isometryY + isometryYLerp * o + isometryX;
					visual.localPosition = position;
				}
				// The offset cycles through 0, 0.375, 0.75 and 1.125, then wraps back to 0.
				liveLayers[layer] = (liveLayers[layer] + Z_OFFSET) % Z_LAYER_WIDTH;
			}
		}
		else
		{
			if (layer < Z_DEAD_LAYERS && layer > -1)
			{
				Vector3 position = visual.position;
				// Dead layers are numbered after the live ones: dead layer 0 starts at z = 14 *
				// 1.5 + 5 = 26.
				position.z = deadLayers[layer] + (layer + Z_LIVE_LAYERS) * Z_LAYER_WIDTH + Z_LIVE;
				visual.position = position;
				if (isometry)
				{
					position = visual.localPosition;
					float o = deadLayers[layer] / Z_LAYER_WIDTH;
					// Unlike the live branch, no isometryX term is added here.
					position.y = -isometryY + isometryYLerp * o;
					visual.localPosition = position;
				}
				deadLayers[layer] = (deadLayers[layer] + Z_OFFSET) % Z_LAYER_WIDTH;
			}
		}
	}
}
