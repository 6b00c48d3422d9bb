/*
 * Draws a textured rectangle directly on the graphics device from two corner points. It reuses one
 * four-vertex array and one six-index list, both built in LoadContent.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
 
namespace SkyDiveGame
{
    public class QuadRenderComponent : DrawableGameComponent
    {
        VertexPositionTexture[] verts = null;
        short[] ib = null;
        public QuadRenderComponent(Game game)
            : base(game)
        {
        }
 
        protected override void LoadContent()
        {
            // Positions start at zero and are overwritten on each Render; only the texture
            // coordinates are fixed here, and Z stays 0. Calling Render before LoadContent finds
            // verts null.
            verts 
                = new VertexPositionTexture[]
                    {
                        new VertexPositionTexture(
                           new Vector3(0, 0, 0), 
                           new Vector2(1, 1)),
                        new VertexPositionTexture(
                           new Vector3(0, 0, 0), 
                           new Vector2(0, 1)),
                        new VertexPositionTexture(
                           new Vector3(0, 0, 0), 
                           new Vector2(0, 0)),
                        new VertexPositionTexture(
                           new Vector3(0, 0, 0), 
                           new Vector2(1, 0)) 
                    };
 
            // Indices 0,1,2 and 2,3,0 make two triangles that split the quad along the diagonal
            // from vertex 0 to vertex 2.
            ib = new Int16[] { 0, 1, 2, 2, 3, 0 };
        }
 
        public void Render(Vector2 v1, Vector2 v2)
        {
            IGraphicsDeviceService graphicsService =
                (IGraphicsDeviceService)Game.Services.GetService
                (typeof(IGraphicsDeviceService));
 
            GraphicsDevice device = graphicsService.GraphicsDevice;

            // v1 becomes the corner with texture coordinate (0,1) and v2 the corner with (1,0).
            // For v1 = (-1,-1) and v2 = (1,1), the quad spans -1 to 1 on both axes.
            verts[0].Position.X = v2.X;
            verts[0].Position.Y = v1.Y;
            verts[1].Position.X = v1.X;
            verts[1].Position.Y = v1.Y;
            verts[2].Position.X = v1.X;
            verts[2].Position.Y = v2.Y;
            verts[3].Position.X = v2.X;
            verts[3].Position.Y = v2.Y;

            device.DrawUserIndexedPrimitives
                <VertexPositionTexture>(
                PrimitiveType.TriangleList,
                verts, 0, 4,
                ib, 0, 2);
        }
    }
}
