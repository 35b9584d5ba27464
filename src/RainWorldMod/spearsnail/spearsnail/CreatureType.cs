/*
 * Registers the SpearSnail creature type when the class loads; UnregisterValues removes it and
 * nulls the field so later calls skip it.
 */
using System;
using System.Runtime.CompilerServices;
#pragma warning disable CS0436

namespace spearsnail;

public class CustomTemplates
{
    public static CreatureTemplate.Type SpearSnail = new("SpearSnail", true);

    public static void UnregisterValues()
    {
        if (SpearSnail is not null)
        {
            SpearSnail.Unregister();
            SpearSnail = null!;
        }
    }
}
