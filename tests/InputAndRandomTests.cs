using UnityEngine;
using Xunit;

public class InputAndRandomTests
{
    // The device's bits follow the buttons and axes; a bit triggers only when it begins.
    [Fact]
    public void VirtualInputDeviceReportsPushedAndTriggeredBits()
    {
        TestGame.Fresh();
        VirtualInputDevice device = new VirtualInputDevice();
        TestGame.Hold("A", "Horizontal=-1", "Vertical=0.4");
        device.Update();
        uint expected = VirtualKeyCode.bit_DigLeft | VirtualKeyCode.bit_Left;
        Assert.Equal(expected, device.GetPushedBits());
        Assert.Equal(expected, device.GetTriggeredBits());
        Assert.True(device.IsPushed(VirtualKeyCode.Left));
        Assert.False(device.IsPushed(VirtualKeyCode.Right));

        TestGame.Hold("A", "B", "Horizontal=1", "Vertical=-1");
        device.Update();
        Assert.Equal((uint)(VirtualKeyCode.bit_DigLeft | VirtualKeyCode.bit_DigRight | VirtualKeyCode.bit_Right | VirtualKeyCode.bit_Down),
            device.GetPushedBits());
        Assert.Equal((uint)(VirtualKeyCode.bit_DigRight | VirtualKeyCode.bit_Right | VirtualKeyCode.bit_Down), device.GetTriggeredBits());
    }

    // The same seed gives the same numbers, each of min..max about equally often.
    [Fact]
    public void RandomManagerRepeatsForTheSameSeed()
    {
        RandomManager first = new RandomManager();
        RandomManager second = new RandomManager();
        first.SetSeed(42);
        second.SetSeed(42);
        bool differs = false;
        for (int i = 0; i < 100; i++)
        {
            int a = first.Get(-3, 3);
            Assert.Equal(a, second.Get(-3, 3));
            Assert.InRange(a, -3, 3);
            differs |= a != first.Get(-3, 3) | a != second.Get(-3, 3);
        }
        Assert.True(differs);
        Assert.Equal(7, first.Get(7, 7));
        Assert.Equal(9, first.Get(9, 3));
        int[] counts = new int[6];
        for (int i = 0; i < 6000; i++)
        {
            counts[first.Get(1, 6) - 1]++;
        }
        Assert.All(counts, count => Assert.InRange(count, 850, 1150));
    }
}
