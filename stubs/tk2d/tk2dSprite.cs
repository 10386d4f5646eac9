// Stand-in for 2D Toolkit's tk2dSprite (tk2d plug-in, not available here).
public class tk2dSprite : tk2dBaseSprite {
}
