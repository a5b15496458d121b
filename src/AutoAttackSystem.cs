/*
 * Makes each entity that has both Attacker and AutoAttacker attack once, on the first Update after
 * it joins, then skips it while HasFired stays true.
 */
using UnityEngine;

public class AutoAttackSystem : ECS.System {

  public AutoAttackSystem() {
  }

  protected override void SetComponentTypes(ECS.System.ComponentList components) {
    components.Add<Attacker>().Add<AutoAttacker>();
  }

  public override void Update(float dt) {
    for (int i = 0; i < Entities.Count; i++)
    {
      var autoGun = Entities [i].GetComponent<AutoAttacker> ();
      // HasFired latches the shot, so an entity attacks again only if something resets it to
      // false.
      if (!autoGun.HasFired)
      {
        Entities [i].GetComponent<Attacker> ().Attack (0, false);  // No damage optional, that's the role of the healthDiminisher
        autoGun.HasFired = true;        
      }
    }
  }
}
