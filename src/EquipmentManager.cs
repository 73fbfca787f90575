/*
 * Swaps equipment images on a Spine hero skeleton. HeroEquipmentInitailize must run first: it
 * caches the renderer and finds the equipment slots and the eye slot by name. EquipmentChangeEx
 * then loads an atlas by equipment name, falling back to a fixed default per type when that atlas
 * is missing. It builds a region attachment sized by the skeleton scale, rotates it per type, and
 * puts it into the cached slot. All of this state lives in one shared instance that is created on
 * the first GetInstance call.
 */
using UnityEngine;
using Spine;
public class EquipmentManager
{
    private static EquipmentManager	pInstance = null;
    public static EquipmentManager	GetInstance()
    {
        if( pInstance == null )
        {
            pInstance	= new EquipmentManager();
        }
        
        return pInstance;
    }
    
	private Spine.Atlas WeaponAtlas;
	private Spine.Atlas ArmorAtlas;
	private Spine.Atlas ShieldAtlas;
	private Spine.Atlas HelmetAtlas;
	private SkeletonRenderer HeroSR;
	private Spine.Slot EyeSlot;
	/// <summary>
	/// Indexed by casting DefineEnum.EquipmentType to int.
	/// </summary>
	private Spine.Slot[] EquipmentSlot = new Spine.Slot[4];
    
    public EquipmentManager()
	{
	}
    
    public void Initialize()
    {
    }
	public void HeroEquipmentInitailize(SkeletonAnimation SK)
	{
		// Must run before EquipmentChangeEx, which reads HeroSR, EyeSlot and these slots. A slot
		// name the skeleton lacks leaves its entry null.
		HeroSR = SK.GetComponent<SkeletonRenderer> ();
		EquipmentSlot [(int)DefineEnum.EquipmentType.Weapon] = HeroSR.skeleton.FindSlot ("weapon");
		EquipmentSlot [(int)DefineEnum.EquipmentType.Armor] = HeroSR.skeleton.FindSlot ("body");
		EquipmentSlot [(int)DefineEnum.EquipmentType.Shield] = HeroSR.skeleton.FindSlot ("shield");
		EquipmentSlot [(int)DefineEnum.EquipmentType.Helmet] = HeroSR.skeleton.FindSlot ("head1");
		EyeSlot = HeroSR.skeleton.FindSlot ("eye");
	}
	public void SetSekeletonRenderer(SkeletonRenderer SR)
	{
		HeroSR = SR;
	}
	public void EquipmentChangeEx(DefineEnum.EquipmentType eType, string EquipmentName, int index=0, float fScale=1f,Color color=new Color())
	{
		AtlasAttachmentLoader atlasLoader=null;
		// Every equipment type loads from the same folder, e.g. the name weapon12 loads
		// Spine/weapon/weapon12_atlas.
		AtlasAsset atlasAsset = (AtlasAsset)Resources.Load ("Spine/weapon/" + EquipmentName + "_atlas");
		if( atlasAsset == null )
		{
			// The name itself is replaced, so the region lookup below also uses the fallback name.
			switch( eType )
			{
			case DefineEnum.EquipmentType.Weapon:
				EquipmentName = "weapon170";
				break;
			case DefineEnum.EquipmentType.Armor:
				EquipmentName = "armor17";
				break;
			case DefineEnum.EquipmentType.Shield:
				EquipmentName = "shield170";
				break;
			case DefineEnum.EquipmentType.Helmet:
				EquipmentName = "helmet17";
				break;
			}
			atlasAsset = (AtlasAsset)Resources.Load ("Spine/weapon/" + EquipmentName + "_atlas");
		}
		atlasLoader = new AtlasAttachmentLoader (new Spine.Atlas[]{atlasAsset.GetAtlas ()});
		if (atlasLoader != null) {
			// The region is looked up by the same name as the asset, so each atlas must hold a
			// region named like its asset prefix.
			RegionAttachment region = atlasLoader.NewRegionAttachment (null, EquipmentName, EquipmentName);
			// Original pixel size times skeleton data scale times fScale, e.g. 100 px at scale
			// 0.01 with fScale 2 gives a width of 2.
			region.Width = region.RegionOriginalWidth * HeroSR.skeletonDataAsset.scale * fScale;
			region.Height = region.RegionOriginalHeight * HeroSR.skeletonDataAsset.scale * fScale;

			switch( eType )
			{
			case DefineEnum.EquipmentType.Weapon:
					
				break;
			case DefineEnum.EquipmentType.Armor:
				region.Rotation = 90.0f;
				break;
			case DefineEnum.EquipmentType.Shield:
				region.Rotation = -90.0f;
				break;
			case DefineEnum.EquipmentType.Helmet:
				region.Rotation = -90.0f;
				// Helmet indices 2, 5, 13 and 17 set the eye slot alpha to 0, hiding the eyes. Any
				// other helmet index shows them again.
				if( index == 2  || index == 5 ||  index == 13 || index == 17 )
				{
					EyeSlot.a = 0f;
				}
				else
				{
					EyeSlot.a = 1f;
				}
				break;
			}
			region.SetColor( new Color( 1f, 1f, 1f, 1f ) );
			// Recomputes the corner offsets from the width, height and rotation set above, so it
			// must come after them.
			region.UpdateOffset ();
				
			// Replaces whatever attachment the slot showed before.
			EquipmentSlot [(int)eType].Attachment = region;
		}
	}
}
