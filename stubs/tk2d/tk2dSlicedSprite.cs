// Stand-in for 2D Toolkit's tk2dSlicedSprite (tk2d plug-in, not available here).
public class tk2dSlicedSprite : tk2dBaseSprite {
}
