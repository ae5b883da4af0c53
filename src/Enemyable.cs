/// <summary>
/// What EnemyBehavior and the pool need from a monster or a coin: its pool type, its movement for
/// one physics step, and what it does when it leaves.
/// </summary>
public interface Enemyable
{
    TypeOfPooledObject enemyType { get; }

    void EnemyMove();

    void EnemyDisappear();
}
