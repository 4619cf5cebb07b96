/*
 * Lists three texture kinds; None has the default value 0.
 */
namespace _3DTicTacToe._3D
{
	internal enum TextureType
	{
		None,
		Image,
		Drawing
	}
}
