/*
 * Isolates one camera on a single layer and later restores the camera settings. StoreCameras
 * snapshots the enabled state, culling mask and orthographic size of Camera.allCameras.
 * SetCameraMask takes a snapshot first and then alters the cameras, and RevertCameras writes the
 * snapshot back.
 */
using UnityEngine;

public class CameraManager
{
    private int[] normalCamMask;
    private bool[] isCameraEnabled;
    private float[] orthoSize;
    private bool stored;
    private Camera[] storedCameras;

    public void RevertCameras()
    {
        // Does nothing until a snapshot has been taken.
        if (this.stored)
        {
            Camera[] allCameras = this.storedCameras;
            // Restores by index into the cameras captured by StoreCameras, including ones disabled since.
            for (int i = 0; i < allCameras.Length; i++)
            {
                Camera camera = allCameras[i];
                camera.enabled = this.isCameraEnabled[i];
                camera.cullingMask = this.normalCamMask[i];
                camera.orthographicSize = this.orthoSize[i];
            }
        }
    }

    public void SetCameraMask(int layerIndex, int activeIndex)
    {
        // Every call re-snapshots, so calling this twice records the already-altered state, and a
        // revert returns only to that state.
        this.StoreCameras();
        Camera[] allCameras = Camera.allCameras;
        for (int i = 0; i < allCameras.Length; i++)
        {
            Camera camera = allCameras[i];
            if (i != activeIndex)
            {
                camera.enabled = false;
            }
            else
            {
                // Replaces the whole mask with one layer, e.g. layer 5 gives 32.
                camera.cullingMask = 1 << layerIndex;
            }
        }
    }

    public void StoreCameras()
    {
        // Camera.allCameras lists only enabled cameras, so cameras that are disabled at this point
        // are neither recorded nor restored.
        Camera[] allCameras = Camera.allCameras;
        this.storedCameras = allCameras;
        this.normalCamMask = new int[allCameras.Length];
        this.isCameraEnabled = new bool[this.normalCamMask.Length];
        this.orthoSize = new float[this.normalCamMask.Length];
        int index = 0;
        int length = allCameras.Length;
        while (index < length)
        {
            Camera camera = allCameras[index];
            this.isCameraEnabled[index] = camera.enabled;
            this.normalCamMask[index] = camera.cullingMask;
            this.orthoSize[index] = camera.orthographicSize;
            index++;
        }
        this.stored = true;
    }
}
