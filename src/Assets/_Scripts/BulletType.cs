// The numbers matter: SoundManager.PlayerGun((int)bullet) plays laser for 3, electric for 13 and heavy for 5, 7, 10.
public enum BulletType {standard, strong, homing, laser, nuke, fast, hyper, wanderer, swirl, spin, mine, blade, tiny, electric, missile, playerBullet};
