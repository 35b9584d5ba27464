/*
 * Registers the SpearSnail sandbox unlock ID when the class loads; UnregisterValues removes it
 * once, and nulling the field makes repeat calls do nothing.
 */
using System.Runtime.CompilerServices;
using static spearsnail.SpearSnailCritob;
#pragma warning disable CS0436

namespace spearsnail;

public static class SandboxUnlockID
{
    public static MultiplayerUnlocks.SandboxUnlockID SpearSnail = new("SpearSnail", true);

    public static void UnregisterValues()
    {
        if (SpearSnail is not null)
        {
            SpearSnail.Unregister();
            SpearSnail = null!;
        }
    }
}
