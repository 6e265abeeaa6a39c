using UnityEngine;

/// <summary>
/// Data of one gallery tile: its kind and, for a photo, the loaded picture.
/// </summary>
public class GalleryItemModel
{
    private EGalleryItemState itemState;
    private Texture itemImage;

    public GalleryItemModel(EGalleryItemState state, Texture image)
    {
        itemState = state;
        itemImage = image;
    }

    public EGalleryItemState ItemState { get => itemState; }
    public Texture ItemImage { get => itemImage; }
}
