/*
 * Creates the trash bins for the current level from SushiInfo's list of trash definitions; Awake
 * sets a static instance for other scripts to call.
 */
using UnityEngine;

public class SushiTrash : MonoBehaviour
{
  public static SushiTrash    instance;
  public GameObject           TrashPrefab;

  void Awake()
  {
    instance = this;
  }

  /// <summary>
  /// One bin slot: where it goes, which chef it belongs to, and the bin that GenerateTrash spawns
  /// for it.
  /// </summary>
  public class TRASHDEF
  {
    public Vector3              pos;
    public SushiTrashBin        item;
    public SushiChef.ChefType   chef;

    public TRASHDEF( Vector3 p_pos, SushiTrashBin p_item, SushiChef.ChefType p_chef )
    {
      this.pos      = p_pos;
      this.item     = p_item;
      this.chef     = p_chef;
    }
  }

  public void GenerateTrash()
  {
    SushiInfo     info      = SushiInfo.instance;
    SushiInit     init      = SushiInit.instance;
    SushiLevelDef level_def = SushiLevelDef.instance;

    int level                       = init.GetCurrentLevel();
    SushiManager.GENINFODEF lvl_def = level_def.GetLevelInfo( level );

    int count = info.TrashInfoCount();

    for ( int i = 0; i < count; ++i )
    {
      TRASHDEF trash = info.GetTrashInfo( i );

      // Skips waiter bins on levels without a waiter and teppan bins on levels whose
      // dessert_available is 0.
      if ( ( !lvl_def.waiter_available && trash.chef == SushiChef.ChefType.Waiter ) ||
           ( lvl_def.dessert_available == 0 && trash.chef == SushiChef.ChefType.Teppan ) )
      {
        continue;
      }
  
      GameObject trash_obj    = GameObject.Instantiate( TrashPrefab, trash.pos, Quaternion.identity ) as GameObject;
      trash.item              = trash_obj.GetComponent<SushiTrashBin>();
      // Set after Instantiate, so SushiTrashBin.Awake, which runs inside Instantiate, registers
      // the bin before its chef is assigned.
      trash.item.mChef        = trash.chef;
      PackedSprite trash_pack = trash_obj.GetComponent<PackedSprite>();
      string anim_text        = null;

      if ( info.JuiceGameActive )
      {
        anim_text = "Juice";
      }
      else
      {
        anim_text = "Sushi";
      }

      trash_pack.PlayAnim( anim_text );
    }
  }
}
