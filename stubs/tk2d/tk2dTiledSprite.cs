// Stand-in for 2D Toolkit's tk2dTiledSprite (tk2d plug-in, not available here).
public class tk2dTiledSprite : tk2dBaseSprite {
}
