/*
 * Extends the base item with a head mesh field.
 */
using UnityEngine;

public class ItemStaticChar : ItemStatic
{
	public Mesh headMesh;
}
