/*
 * Exercises the menu scene's moving parts: the demo bike's waypoint loop and its stunt and lean
 * clips, the orbiting camera and spinning logo, the swipe-controlled showroom bike, the map
 * patches and the hidden marker counter. Rotations are measured by comparing direction vectors
 * before and after running frames.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Jobs 18 to 22: the menu scene.</summary>
public class MenuTests : Play
{
    /// <summary>
    /// Unsigned angle in degrees between two directions. The dot product of the normalised vectors
    /// is clamped to -1..1 so that rounding cannot push it outside Acos's domain and return NaN.
    /// </summary>
    static double Degrees(Vector3 a, Vector3 b) { return Math.Acos(Math.Clamp(Vector3.Dot(a.normalized, b.normalized), -1f, 1f)) * 180 / Math.PI; }

    [Fact]
    public void MenuBikeLoopsItsWaypointsAt5CyclingStuntsAndLeaningOnTurns()
    {
        Load("menu");
        var bike = Find("MenuBike").transform;
        var anim = Find("Model").GetComponent<Animation>();
        Assert.True(anim.IsPlaying("stunt 2"));
        RunUntil(() => anim.IsPlaying("stunt 3"), 2.1f);
        // stunt 3 starts as the bike reaches z of about 10.
        Assert.InRange(bike.position.z, 9.5f, 10.5f);
        // The left lean plays for at least 0.4 seconds before its recover clip, which also lasts
        // 0.4 seconds before stunt 2 resumes.
        RunUntil(() => anim.IsPlaying("Left_H_DownT"), 1);
        Engine.Run(0.4f);
        Assert.True(anim.IsPlaying("Left_H_DownT"));
        RunUntil(() => anim.IsPlaying("Left_H_Recover"), 0.3f);
        Engine.Run(0.4f);
        Assert.True(anim.IsPlaying("Left_H_Recover"));
        RunUntil(() => anim.IsPlaying("stunt 2"), 0.2f);
        // The route reaches the corner near (20, 0) and then comes back near x = 0, closing the
        // loop.
        RunUntil(() => bike.position.x > 19.5f && bike.position.z < 0.5f, 10);
        RunUntil(() => bike.position.x < 0.5f && bike.position.z > 1f, 6);
    }

    [Fact]
    public void CameraOrbitsTheBikeAt30DegreesASecondAndTheLogoTurnsHalfADegreeAFrameEvenPaused()
    {
        Load("menu");
        var cam = Find("Camera").transform;
        var logo = Find("Logo").transform;
        Vector3 look = cam.forward, up = logo.up;
        Engine.Run(1);
        // The camera turns 30 degrees in one second; positive x fixes the direction of the orbit.
        Assert.Equal(30, Degrees(look, cam.forward), 1);
        Assert.True(cam.forward.x > 0f);
        Assert.Equal(25, Degrees(up, logo.up), 1);
        // With timeScale at 0 the logo still gains 5 degrees in 0.2 seconds, the same rate as
        // before, so its spin ignores game time.
        Time.timeScale = 0f;
        Engine.Run(0.2f);
        Assert.Equal(30, Degrees(up, logo.up), 1);
    }

    [Fact]
    public void SwipesReverseTheShowroomSpinWithATwoSecondDoubleSpeedBurst()
    {
        Load("menu");
        var bike = Find("ShowroomBike").transform;
        // Signed yaw change over one frame, in degrees. It takes atan2 of the cross and dot
        // products of the horizontal components, so -0.5 is the idle spin direction.
        float Turn()
        {
            Vector3 a = bike.forward;
            Engine.Step();
            Vector3 b = bike.forward;
            return (float)(Math.Atan2(a.z * b.x - a.x * b.z, a.x * b.x + a.z * b.z) * 180 / Math.PI);
        }
        Assert.Equal(-0.5f, Turn(), 3);
        Host.Swipe("right");
        // A right swipe while already turning that way changes nothing.
        Assert.Equal(-0.5f, Turn(), 3);
        Host.Swipe("left");
        // A left swipe reverses the spin at double rate, 1 per frame, for two seconds, after which
        // it settles to 0.5.
        Assert.Equal(1f, Turn(), 3);
        Engine.Run(2);
        Assert.Equal(0.5f, Turn(), 3);
        Host.Swipe("right");
        // Swiping right during a burst reverses it again at double rate.
        Assert.Equal(-1f, Turn(), 3);
        Engine.Run(1);
        Host.Swipe("left");
        // Swiping left one second later starts a fresh burst; three seconds after that only the
        // base rate of 0.5 remains.
        Assert.Equal(1f, Turn(), 3);
        Engine.Run(3);
        Assert.Equal(0.5f, Turn(), 3);
    }

    [Fact]
    public void ShowMapRaisesTheClickedPatchOnly()
    {
        Load("menu");
        // The clicked patch moves to layer 12, and every other patch returns to layer 0.
        Host.Click("Map2", "ShowMap");
        Assert.Equal(new[] { 0, 12, 0 }, new[] { Find("Map1").layer, Find("Map2").layer, Find("Map3").layer });
        Host.Click("Map3", "ShowMap");
        Assert.Equal(new[] { 0, 0, 12 }, new[] { Find("Map1").layer, Find("Map2").layer, Find("Map3").layer });
    }

    [Fact]
    public void TenMarkerClicksRevealTheMarkAndAnyOtherCountResets()
    {
        Load("menu");
        Assert.False(Find("Mark").activeSelf);
        // Nine clicks followed by Markerbutton2 leave the mark hidden. Ten clicks followed by the
        // same button reveal it.
        for (int i = 0; i < 9; i++) Host.Click("Marker", "Markerbutton1");
        Host.Click("Marker", "Markerbutton2");
        Assert.False(Find("Mark").activeSelf);
        for (int i = 0; i < 10; i++) Host.Click("Marker", "Markerbutton1");
        Host.Click("Marker", "Markerbutton2");
        Assert.True(Find("Mark").activeSelf);
    }
}
