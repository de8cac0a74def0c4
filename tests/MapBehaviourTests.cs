/*
 * Runs each of four map behaviour types through one lifecycle on a fresh object carrying a
 * BoxCollider2D: Init, collider sizing where the type offers it, turning interaction off, then
 * Cleanup. The checks show that Init binds the existing collider and a LongPressEventTrigger on
 * the same object.
 */
using UnityEngine;
using Xunit;

public class MapBehaviourTests
{
    [Fact]
    public void InitFindsColliderAndTriggerThatSizeSwitchAndCleanUp()
    {
        EngineHost.Clear();
        foreach (var type in new[] { typeof(MapBehaviour), typeof(MapObjectBehaviour), typeof(RoomBehaviour), typeof(RoomSpriteBehaviour) })
        {
            var go = new GameObject(type.Name, typeof(BoxCollider2D));
            // Using dynamic lets one loop call the same members on every type without naming a
            // common base.
            dynamic behaviour = go.AddComponent(type);
            behaviour.Init(null);
            var collider = go.GetComponent<BoxCollider2D>();
            var trigger = go.GetComponent<LongPressEventTrigger>();
            Assert.Same(collider, behaviour._Collider);
            Assert.Same(trigger, behaviour._EventTrigger);

            if (type == typeof(MapBehaviour) || type == typeof(RoomBehaviour))
            {
                behaviour.SetCollideSize(new Vector2(1, 2), new Vector2(3, 4));
                Assert.Equal(new Vector2(1, 2), collider.offset);
                Assert.Equal(new Vector2(3, 4), collider.size);
            }
            behaviour.SetInteractive(false);
            // Turning interaction off is checked through the collider, which must end up disabled
            // for every type; IsInteractive is queried only on two of them.
            Assert.False(collider.enabled);
            if (type == typeof(MapObjectBehaviour) || type == typeof(RoomSpriteBehaviour))
            {
                Assert.False(behaviour.IsInteractive());
            }

            int heard = 0;
            trigger.onPointerClick.AddListener(d => heard++);
            trigger.onLongPress.AddListener(d => heard++);
            // Listeners added by the test after Init must stay silent too, so Cleanup must leave
            // no earlier listener reachable through the trigger's events.
            behaviour.Cleanup();
            trigger.onPointerClick.Invoke(null);
            trigger.onLongPress.Invoke(null);
            Assert.Equal(0, heard);
        }
    }
}
