/*
 * Singleton asset holding shared sounds for buttons, purchases and inventory, plus the animation
 * curves for button scale-in and press wobble.
 */
using UnityEngine;

[SingletonAssetPath( "Assets/[Database]/Resources/UISetup.asset" )]
public class UISetup : SingletonAsset<UISetup>
{
  public SoundDefinition soundButtonConfirm;
  public SoundDefinition soundButtonNormal;
  public SoundDefinition soundButtonDismiss;
  public SoundDefinition purchaseSuccessful;
  public SoundDefinition itemPutIntoInventory;

  public AnimationCurve buttonWobblyScaleIn;
  public AnimationCurve buttonWobblyPress;
}
