/*
 * Declares a receiver that is handed a loaded UnityEngine Texture2D to use.
 */
using UnityEngine;

public interface IStreamAssetsReceiver
{
	void IStreamReciverTextureLoaded(Texture2D texture);
}
