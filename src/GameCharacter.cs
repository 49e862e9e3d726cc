/*
 * The three heroes. A level ID ends in its hero's letter: c, o or g (Tutorialc, level1o, level6g).
 */
public enum GameCharacter
{
	CATBOY,
	OWLET,
	GECKO
}
