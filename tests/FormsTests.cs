/*
 * Checks that each concrete Form type in the assembly holding frmHost can be built without its
 * designer setup throwing. The test logs in through the shared fixture and takes each form's
 * constructor with the fewest parameters. It fills that constructor's arguments through Default
 * and disposes the form at once, while a FormDriver closes any message box a constructor opens. A
 * constructor failure fails the test only when the innermost exception's stack trace passes
 * through InitializeComponent.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Shared;
using Xunit;

namespace Workflow.Tests
{
    [Collection("db")]
    public class FormsTests
    {
        private readonly DatabaseFixture oDb;

        public FormsTests(DatabaseFixture oDb)
        {
            this.oDb = oDb;
        }

        /// <summary>
        /// Every form of the module builds its controls from its designer part and resources.
        /// </summary>
        [Fact]
        public void EveryFormBuildsItsControls()
        {
            Tools oTools = oDb.Login();
            Type[] aoForms = typeof(frmHost).Assembly.GetTypes().Where(t => typeof(Form).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
            // The lower bound keeps the test from passing when the reflection scan finds only a
            // handful of forms.
            Assert.True(aoForms.Length > 50);
            using (new FormDriver())
            {
                foreach (Type oType in aoForms)
                {
                    ConstructorInfo oCtor = oType.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
                    // A by-ref parameter's type is T&, so its element type is used to pick the
                    // default value.
                    object[] aoArgs = oCtor.GetParameters().Select(p => Default(p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType, oTools)).ToArray();
                    try
                    {
                        ((Form)oCtor.Invoke(aoArgs)).Dispose();
                    }
                    catch (TargetInvocationException ex)
                    {
                        Exception oInner = ex.GetBaseException();
                        Assert.False((oInner.StackTrace ?? string.Empty).Contains("InitializeComponent"), oType.Name + ": " + oInner);
                    }
                }
            }
        }

        private static object Default(Type oType, Tools oTools)
        {
            if (oType == typeof(Tools)) return oTools;
            if (oType == typeof(string)) return string.Empty;
            if (oType == typeof(DataSet)) return new DataSet();
            if (oType == typeof(DataTable)) return new DataTable();
            // Value types get their zero value from Activator and every other reference type gets
            // null, so a constructor that uses such an argument fails outside InitializeComponent
            // and does not fail the test.
            return oType.IsValueType ? Activator.CreateInstance(oType) : null;
        }
    }
}
