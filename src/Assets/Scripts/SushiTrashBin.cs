/*
 * A trash bin that registers itself with SushiManager when it wakes and answers mouse hit tests
 * against its sprite.
 */
using UnityEngine;

public class SushiTrashBin : MonoBehaviour
{
  public SushiChef.ChefType mChef;
  public Vector3            orig_scale;
  
  private PackedSprite      mSprite;

  void Awake()
  {
    SushiManager manger   = SushiManager.instance;
    manger.addToTrashBins( this );

    mSprite               = GetComponent<PackedSprite>();
    orig_scale            = transform.localScale;
  }

  /// <summary>
  /// Tests a box of the sprite's width and height centred on the position, ignoring scale. On a
  /// hit, distance is the squared distance to the centre, so an offset of (0.3, 0.4) gives 0.25; a
  /// miss gives 0.
  /// </summary>
  public bool isMouseInObject( Vector3 mousePosition, out float distance )
  {
    bool    isMouseInModel = false;
    distance = 0;

    float halfW           = mSprite.width / 2;
    float halfH           = mSprite.height / 2;

    // calculate top right, and bottom corners
    float LeftX = transform.position.x - halfW;
    float RightX = transform.position.x + halfW;
    float TopY = transform.position.y + halfH;
    float BottomY = transform.position.y - halfH;
    
    if (mousePosition.x > LeftX && mousePosition.x < RightX
        && mousePosition.y < TopY && mousePosition.y > BottomY)
    {
      var calX = transform.position.x - mousePosition.x;
      var calY = transform.position.y - mousePosition.y;

      distance      = Mathf.Abs((calX * calX) + (calY * calY));
      isMouseInModel = true;
    }

    return isMouseInModel;            
  }
}
