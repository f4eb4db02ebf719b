/*
 * Expects Entities.CreateInstance to return null, not an object, when asked for IDisposable.
 */
using System;
using NextCMS.DataAccess;
using Xunit;

namespace NextCMS.Tests
{
    public class EntitiesTests
    {
        [Fact]
        public void CreateInstanceOfAnotherTypeGivesNull()
        {
            Assert.Null(Entities.CreateInstance<IDisposable>());
        }
    }
}
