/*
 * Returns the player id. A visitor gets the device's unique identifier. Otherwise the id comes
 * from an APlayerId implementation found through TJDK, and it is the empty string when none is
 * found.
 */
using UnityEngine;

namespace VELMENEX.DevKit.Game.Account
{
    public class Manager : KBI<Manager>
    {
        public bool visitor;

        public static string PlayerId
        {
            get
            {
                if (Instance.visitor)
                {
                    return SystemInfo.deviceUniqueIdentifier;
                }

                var item = TJDK.GetComponent<APlayerId>();
                if (item != null)
                {
                    return item.PlayerId;
                }

                return string.Empty;
            }
        }
    }

    public abstract class APlayerId : KBI<APlayerId>
    {
        public abstract string PlayerId { get; }
    }

}
