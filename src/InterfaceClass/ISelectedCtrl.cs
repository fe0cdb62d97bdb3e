/*
 * Exposes a settable list of Unity GameObjects, selectedItems, for types that hold selected
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace InterfaceClass
{
    public interface ISelectedCtrl
    {
        List<GameObject> selectedItems { get; set; }
    }
}
