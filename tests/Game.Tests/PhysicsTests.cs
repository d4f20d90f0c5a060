/*
 * Checks the car physics on the lobby map: steering, the rolling of the ball model, stopping at a
 * curb, and lap counting through checkpoints. AtStart puts the car back on the start with no speed
 * before each drive. Drive and Stand then call UpdatePosition with a 0.01 time step, so 100 calls
 * make one second of play. Depart holds Z at index 0 and X at index 1.
 */
using System;
using Microsoft.DirectX;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class PhysicsTests
    {
        // On the start of the lobby map, facing +X, as TMain places the car.
        static void AtStart(u_Car.TCar car)
        {
            car.Coordonnees.X = u_Map.Units.u_Map.Depart[1];
            car.Coordonnees.Z = u_Map.Units.u_Map.Depart[0];
            // orientation counts quarter turns about the Y axis.
            car.Angle = Quaternion.RotationAxis(new Vector3(0, 1, 0), (float)(u_Map.Units.u_Map.orientation * (Math.PI / 2)));
            car.Vitesse = new Vector3();
            car.VitesseRotation = 0;
        }

        // The 10 ms steps of TMain's loop with the Up key held and the given steering.
        static void Drive(u_Physique.TPhysique physics, ref u_Car.TCar car, float braquage, int steps)
        {
            for (int i = 0; i < steps; i++)
                physics.UpdatePosition(ref car, new Vector3(0, 0, 40 * 1.5f), 7 * braquage, 0.75, 0.01f);
        }

        [Fact]
        public void SteeringRightTurnsTheCarRightAndACurbStopsIt()
        {
            using (u_Graphique.TGraphique window = Window())
            {
                u_Physique.TPhysique physics = new u_Physique.TPhysique();
                AtStart(window.Car);
                // One second of full right steer.
                Drive(physics, ref window.Car, 1f, 100);
                // Right of +X is -Z.
                Assert.True(window.Car.Coordonnees.X > -10f);
                // Together these show the car left its +X heading and swung toward −Z.
                Assert.True(window.Car.Coordonnees.Z < -31f);

                // The ball rolls forward about the ground's axis across its path, +X here.
                AtStart(window.Car);
                // The ball's rotation is reset so that the asserts below measure only 50 steps of
                // rolling.
                window.Car.AngleKrisboul = Matrix.Identity;
                Drive(physics, ref window.Car, 0f, 50);
                // The Z axis maps onto itself to three places, so the roll is about Z, and the up
                // axis tips toward +X, the way the car travels.
                Assert.Equal(1f, Vector3.TransformCoordinate(new Vector3(0, 0, 1), window.Car.AngleKrisboul).Z, 3);
                Assert.True(Vector3.TransformCoordinate(new Vector3(0, 1, 0), window.Car.AngleKrisboul).X > 0.1f);

                AtStart(window.Car);
                // Ten seconds of driving straight on.
                Drive(physics, ref window.Car, 0f, 1000);
                // Straight ahead the loop turns at the cell ending on X = 40, where a curb stands.
                Assert.InRange(window.Car.Coordonnees.X, 30f, 40f);
                // Z ends on −30 to three places, and X stops short of 40.
                Assert.Equal(-30f, window.Car.Coordonnees.Z, 3);
            }
        }

        [Fact]
        public void ALapEndsOnlyBackOnTheStartAfterEveryCheckpoint()
        {
            using (u_Graphique.TGraphique window = Window())
            {
                u_Physique.TPhysique physics = new u_Physique.TPhysique();
                u_Map.TCheckpoints checkpoints = u_Map.Units.u_Map.CheckPoint;
                AtStart(window.Car);
                // Standing on the start before any checkpoint does not finish the lap.
                Stand(physics, window, u_Map.Units.u_Map.Depart[1], u_Map.Units.u_Map.Depart[0]);
                Assert.False(physics.Finished);
                Stand(physics, window, checkpoints.Checks[0].position.X, checkpoints.Checks[0].position.Z);
                // Back on the start after only Checks[0] still leaves Finished false.
                Stand(physics, window, u_Map.Units.u_Map.Depart[1], u_Map.Units.u_Map.Depart[0]);
                Assert.False(physics.Finished);
                Stand(physics, window, checkpoints.Checks[1].position.X, checkpoints.Checks[1].position.Z);
                // Only once Checks[1] has also been passed does the start end the lap.
                Stand(physics, window, u_Map.Units.u_Map.Depart[1], u_Map.Units.u_Map.Depart[0]);
                Assert.True(physics.Finished);
            }
        }

        /// <summary>
        /// Places the car at x, z at rest and runs one step with no input and no steering, so the
        /// check is made at that spot.
        /// </summary>
        static void Stand(u_Physique.TPhysique physics, u_Graphique.TGraphique window, float x, float z)
        {
            window.Car.Coordonnees.X = x;
            window.Car.Coordonnees.Z = z;
            window.Car.Vitesse = new Vector3();
            physics.UpdatePosition(ref window.Car, new Vector3(), 0, 0.75, 0.01f);
        }
    }
}
