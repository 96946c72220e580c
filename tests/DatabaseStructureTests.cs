/*
 * Exercises the structure model alone, without a database: one entity per name in a named
 * collection, and a default form's link back to its object.
 */
using PortretDatabaseStructure;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>The structure model's rules that creating an FDB file rests on.</summary>
    public class DatabaseStructureTests
    {
        [Fact]
        public void CollectionRefusesASecondEntityWithTheSameName()
        {
            PNamedEntityCollection<PObject> objects = new PNamedEntityCollection<PObject>();
            PObject first = new PObject("Сотрудник");

            Assert.True(objects.Add(first));
            // A duplicate name gives false and leaves the first entity in place, as Count and
            // GetEntity confirm.
            Assert.False(objects.Add(new PObject("Сотрудник")));
            Assert.Equal(1, objects.Count);
            Assert.Same(first, objects.GetEntity("Сотрудник"));
        }

        [Fact]
        public void DefaultFormKnowsItsObject()
        {
            PDatabaseStructure structure = new PDatabaseStructure();
            PObject obj = new PObject("Сотрудник");
            structure.Objects.Add(obj);
            obj.Forms.Add(new PForm("Карточка", "<Form />"));

            // An unknown form name is refused; a known one makes DefaultForm point at the form
            // whose Object is the PObject it was added to.
            Assert.False(structure.SetDefaultForm("Сотрудник", "Нет такой"));
            Assert.True(structure.SetDefaultForm("Сотрудник", "Карточка"));
            Assert.Same(obj, structure.DefaultForm.Object);
        }
    }
}
