/*
 * Pairs an id with a grade level and an experience value.
 */
namespace com.welnora.module.officer {
    public class OfficerGradeModule {
        public int id;
        public int grade;
        public int exp;
    }
}
